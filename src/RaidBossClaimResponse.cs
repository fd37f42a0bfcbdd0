/*
 * Result of claiming raid boss rewards: instance ids grouped by reward category, per-guild
 * attacker counts, reward rows, cut-in parameters and a chest id.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

public class RaidBossClaimResponse : GuildResponse
{
    [JsonProperty(PropertyName = "guildBonusRaidBossesIds")]
    public List<string> GuildBonusRaidBossesIds { get; set; }

    [JsonProperty(PropertyName = "mvpRaidBossesIds")]
    public List<string> MvpRaidBossesIds { get; set; }

    [JsonProperty(PropertyName = "juniorMvpRaidBossesIds")]
    public List<string> JuniorMvpRaidBossesIds { get; set; }

    [JsonProperty(PropertyName = "claimedRaidBossesIds")]
    public List<string> ClaimedRaidBossesIds { get; set; }

    [JsonProperty(PropertyName = "guildAttackersCounts")]
    public Dictionary<string, int> GuildAttackerCounts { get; set; }

    /// <summary>
    /// These three fields have no JsonProperty, so Json.NET matches them to payload keys by member
    /// name.
    /// </summary>
    public ThriftMasterData.RaidBossGamerReward[] rewards;
    public RewardParam[] cutins;
    public int raidBossChestId;
}
