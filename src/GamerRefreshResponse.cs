using Newtonsoft.Json;

/// <summary>
/// Response of the gamer refresh: the gamer update (through GamerSyncResponse) and the login
/// bonus of the day, when one was claimed.
/// </summary>
public class GamerRefreshResponse : GamerSyncResponse
{
    /// <summary>The daily (login) bonus part; its gifts and results are those of LoginBonusResponse.</summary>
    public class DailyBonusDesc
    {
        public class ClaimGift : LoginBonusResponse.ClaimGift
        {
        }

        public class ClaimResult : LoginBonusResponse.ClaimResult
        {
        }

        [JsonProperty("claimResults")]
        public ClaimResult[] ClaimResults;

        [JsonProperty("claimGifts")]
        public ClaimGift[] ClaimGifts;
    }

    [JsonProperty("dailyBonus")]
    public DailyBonusDesc DailyBonus { get; set; }
}
