/*
 * Battle start data for a raid boss: a short instance record with current HP, the full instance,
 * an end reason and battle events.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using RaidBossServerModels;

namespace RaidBossServerModels
{
    public class RaidBossInitInstance
    {
        [JsonProperty(PropertyName = "id")]
        public string Id;
        [JsonProperty(PropertyName = "defId")]
        public int DefId;
        [JsonProperty(PropertyName = "currentHp")]
        public int currentHp;
    }

    public class RaidBossBattleInitResponse : BattleInitResponse
    {
        [JsonProperty(PropertyName = "raidBossInitInstance")]
        public RaidBossInitInstance RaidBossInitInstance;

        [JsonProperty(PropertyName = "raidBossInstance")]
        public RaidBossInstance RaidBossInstance;

        [JsonProperty(PropertyName = "endReason")]
        public string endReason;

        /// <summary>
        /// Events arrive as one JSON string, the same form that
        /// PubnubBattleActionResponse.BuildBattleEvents parses.
        /// </summary>
        [JsonProperty( PropertyName = "battleEvents" )]
        public string serializedBattleEvents;
    }
}
