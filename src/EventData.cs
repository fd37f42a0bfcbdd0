/*
 * Carries a player's event progress as Newtonsoft.Json reads it, with each property bound to the
 * key in its attribute and SpItemsUsed listing items by id and amount.
 */
using UnityEngine;
using Newtonsoft.Json;
using ThriftMasterData;

public class EventData
{
    [JsonProperty("score")]
    public long Score { get; set; }
    [JsonProperty("rank")]
    public int Rank { get; set; }
    /// <summary>
    /// The win streak is read from the key pvpConsecutiveBattlesWon, not from a key named after the
    /// property.
    /// </summary>
    [JsonProperty("pvpConsecutiveBattlesWon")]
    public int PvpWinStreak { get; set; }
    [JsonProperty("pvpTotalBattles")]
    public int PvpTotalBattles { get; set; }
    [JsonProperty("pvpLoseStreak")]
    public int PvpLoseStreak { get; set; }
    [JsonProperty("spItemsUsed")]
    public SpItemData[] SpItemsUsed { get; set; }
    
    public class SpItemData
    {  
        [JsonProperty("id")]
        public int Id { get; set; }
        [JsonProperty("amount")]
        public int Amount { get; set; }
    }
}
