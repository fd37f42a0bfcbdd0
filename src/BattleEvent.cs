/*
 * Holds one battle event read from JSON: an integer type code and a loosely typed contents
 * payload. Callers convert the payload with GetContents into a concrete shape, such as the
 * stats-boost or raid-boss-attack classes.
 */
using System;
using Newtonsoft.Json;

public class BattleEvent
{
    public enum BattleEventType
    {
        StatsBoost = 1,
        RaidBossAttackedByOtherPlayer = 2,
        RaidBossDefeatedByOtherPlayer = 4,
        RaidBossExpired = 5,
        RaidBossEcaped = 6,
        RaidBossOutOfTurns = 7,
        RaidBossJustDefeatedByUs = 8,
        RaidBossJustDefeatedUs = 10,
        RaidBossJustDefeatedOurSquad = 11,
        RaidBossBattleForfeited = 12,
    }

    public class BattleEventStatsBoost
    {
        [JsonProperty("title")]
        public string Title;
        [JsonProperty("atk")]
        public float AttackBoost;
        [JsonProperty("def")]
        public float DefenseBoost;
        [JsonProperty("wis")]
        public float WisdomBoost;
    }

    public class BattleEventRaidBossAttackByOthers
    {
        [JsonProperty("oldHp")]
        public int OldHp;
        public int newHp;
    }

    [JsonProperty("type")]
    public int Type { get; set; }

    [JsonProperty("contents")]
    public object Contents { get; set; }

    /// <summary>
    /// Gets the result by serializing Contents back to JSON text and deserializing that text as T.
    /// Whatever Json.NET built for the object-typed property can then be read as the requested
    /// class, and fields absent from the JSON keep their defaults.
    /// </summary>
    public T GetContents<T>()
    {
        //this is a workaround to read 'contents' as the proper, expected type
        string jsonContents = JsonConvert.SerializeObject(Contents);
        return JsonConvert.DeserializeObject<T>(jsonContents);
    }
}
