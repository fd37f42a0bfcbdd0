/*
 * Request body naming the raid boss instance to fight and the battle energy to spend.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace RaidBossServerModels
{
    public class RaidBossBattleInitRequest
    {
        [JsonProperty(PropertyName = "raidBossInstanceId")]
        public string RaidBossInstanceId;
        [JsonProperty(PropertyName = "battleEnergy")]
        public int BattleEnergy;
    }
}
