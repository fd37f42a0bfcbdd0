/*
 * Server reply to a battle action, built either by Newtonsoft.Json from the keys in the
 * JsonProperty attributes or by copying fields from a PubnubBattleActionResponse. Accessors expose
 * the turn queue, the end state and the unit updates for each team, returning null where that part
 * is missing. Battle events arrive as a JSON string and become BattleEvent objects only when
 * BuildBattleEvents is called.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

public class BattleActionResponse : SyncResponse
{
    [JsonProperty("battleData")]
    public BattleData battleData;

    [JsonProperty("battleEnd")]
    public bool battleEnd;

    [JsonProperty("captured")]
    public BattleCapture[] captured;

    [JsonProperty("continueBattle")]
    public bool continueBattle;

    [JsonProperty("endReason")]
    public string endReason;

    [JsonProperty("endResult")]
    public string endResult;

    [JsonProperty("updatedUnits")]
    public Dictionary<string, BattleDeckUpdate> unitsUpdate;

    [JsonProperty("postBattleEffects")]
    public BattlePostBattleEffect[] postBattleEffects;

    [JsonProperty("events")]
    public StageEvent[] events;

    [JsonProperty("raidBossInstance")]
    public RaidBossInstance raidBossInstance;

    /// <summary>
    /// Raw JSON array text, read by BuildBattleEvents.
    /// </summary>
    [JsonProperty("battleEvents")]
    public string serializedBattleEvents;


    public class BattleData
    {
        [JsonProperty("turns")]
        public BattleAction[] actionQueue;
    }

    public class BattleDeckUpdate
    {
        [JsonProperty("characters")]
        public BattleCharacterUpdate[] characters;
    }

    public BattleActionResponse() {}

    /// <summary>
    /// raidBossInstance is not copied, so it stays null in a response built this way.
    /// </summary>
    public BattleActionResponse(PubnubBattleActionResponse pubnubResponse)
    {
        battleData = pubnubResponse.battleData;
        battleEnd = pubnubResponse.battleEnd;
        captured = pubnubResponse.captured;
        continueBattle = pubnubResponse.continueBattle;
        endReason = pubnubResponse.endReason;
        endResult = pubnubResponse.endResult;
        unitsUpdate = pubnubResponse.unitsUpdate;
        postBattleEffects = pubnubResponse.postBattleEffects;
        events = pubnubResponse.events;
        serializedBattleEvents = pubnubResponse.serializedBattleEvents;
    }

    public BattleEvent[] BuildBattleEvents()
    {
        var battleEvents = new List<BattleEvent>();
        
        // The array is first read into loose objects; each element is then serialized back to JSON
        // and read as a BattleEvent, one element at a time.
        var deserialized = Newtonsoft.Json.JsonConvert.DeserializeObject<object[]>(serializedBattleEvents);
        foreach(var b in deserialized) {
            battleEvents.Add(Newtonsoft.Json.JsonConvert.DeserializeObject<BattleEvent>(Newtonsoft.Json.JsonConvert.SerializeObject(b)));
        }

        return battleEvents.ToArray();
    }

    public BattleAction[] GetActionQueue()
    {
        // Null when the battleData object was absent.
        return battleData != null ? battleData.actionQueue : null;
    }

    public BattlePostBattleEffect[] GetPostBattleEffects()
    {
        return postBattleEffects;
    }

    public bool IsBattleEnd()
    {
        return battleEnd;
    }

    public bool IsMatchEnd()
    {
        // The match counts as ended whenever an endResult string is present, whatever battleEnd
        // holds.
        return endResult != null;
    }

    public string EndResult()
    {
        return endResult;
    }

    public bool HasMoreBattle()
    {
        return continueBattle;
    }

    public BattleCharacterUpdate[] GetUpdatedUnits(string teamName)                          
    {
        // Null both when there are no updates at all and when the named team has none.
        return unitsUpdate != null && unitsUpdate.ContainsKey(teamName) ? unitsUpdate[teamName].characters : null;
    }

    /// <summary>
    /// String constants for endReason values.
    /// </summary>
    public static class EndReasonType
    {
        public const string Completed = "complete";
        public const string Forfeit = "forfeit";
        public const string Timeout = "timeout";
        public const string Cheat = "cheat";
        public const string DEFEATED_BY_OTHER_PLAYER = "defeated_by_other_player";
        public const string DEFEATED_BY_US = "defeated_by_us";
        public const string EXPIRED = "expired";
        public const string OUT_OF_TURNS = "out_of_turns";
        public const string ESCAPED = "escaped";
    }

    public bool HasBattleEvent()
    {
        // events must be non-null; this returns true at the first stage event whose type matches
        // the Battle event type.
        foreach(var e in events) {
            if (e.Type == (int)StageEvent.EventType.Battle) {
                return true;
            }
        }
        return false;
    }

    public void SetAllInvalidBuffs()
    {
        // With no action queue there is nothing to mark.
        if (battleData == null || battleData.actionQueue == null)
        {
            return;
        }

        foreach (var a in battleData.actionQueue)
        {
            foreach (var actionEffectCharArray in a.effects)
            {
                foreach (var ae in actionEffectCharArray)
                {
                    // Each action's effects are nested arrays, and every innermost effect is given
                    // the post-battle effects list.
                    ae.SetInvalidBuffs(postBattleEffects);
                }
            }
        }

    }
}
