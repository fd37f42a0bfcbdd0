/*
 * Battle step result read from JSON, exposing the action queue, post-battle effects, end state and
 * per-team unit updates through small accessors. Battle events arrive as one JSON string and
 * become typed objects only when BuildBattleEvents is called.
 */
using System.Collections.Generic;

#pragma warning disable 0649 //"field x is never assigned to"

public class PubnubBattleActionResponse
{
    [Newtonsoft.Json.JsonProperty( "battleData" )]
    public BattleActionResponse.BattleData battleData;

    [Newtonsoft.Json.JsonProperty( "battleEnd" )]
    public bool battleEnd;

    [Newtonsoft.Json.JsonProperty( "captured" )]
    public BattleCapture[] captured;

    [Newtonsoft.Json.JsonProperty( "continueBattle" )]
    public bool continueBattle;

    [Newtonsoft.Json.JsonProperty( "endReason" )]
    public string endReason;

    [Newtonsoft.Json.JsonProperty( "endResult" )]
    public string endResult;

    [Newtonsoft.Json.JsonProperty( "updatedUnits" )]
    public Dictionary<string, BattleActionResponse.BattleDeckUpdate> unitsUpdate;

    [Newtonsoft.Json.JsonProperty( "postBattleEffects" )]
    public BattlePostBattleEffect[] postBattleEffects;

    [Newtonsoft.Json.JsonProperty( "events" )]
    public StageEvent[] events;

    /// <summary>
    /// Kept as raw text; BuildBattleEvents decodes it again on every call.
    /// </summary>
    [Newtonsoft.Json.JsonProperty( "battleEvents" )]
    public string serializedBattleEvents;

    #region public methods
    public BattleEvent[] BuildBattleEvents( )
    {
        List<BattleEvent> battleEvents = new List<BattleEvent>();

        // The string is first parsed into a generic array. Each element is then written back to
        // JSON and read again as a BattleEvent, giving one typed event per array entry in the same
        // order.
        object[] battleEventObjects = Newtonsoft.Json.JsonConvert.DeserializeObject<object[]>( serializedBattleEvents );
        foreach ( var battleEventObj in battleEventObjects )
        {
            battleEvents.Add( Newtonsoft.Json.JsonConvert.DeserializeObject<BattleEvent>( Newtonsoft.Json.JsonConvert.SerializeObject( battleEventObj ) ) );
        }

        return battleEvents.ToArray();
    }

    /// <summary>
    /// 行動リスト
    /// </summary>
    /// <returns>行動リスト</returns>
    public BattleAction[] GetActionQueue()
    {
        // Null when no battleData was sent.
        return ( battleData != null ) ? battleData.actionQueue : null;
    }

    /// <summary>
    /// 継続バトルパッチノート
    /// </summary>
    /// <returns>継続バトルパッチノート</returns>
    public BattlePostBattleEffect[] GetPostBattleEffects()
    {
        return postBattleEffects;
    }

    /// <summary>
    /// バトル終了状態を返す
    /// </summary>
    /// <returns>バトル終了状態</returns>
    public bool IsBattleEnd()
    {
        return battleEnd;
    }

    /// <summary>
    /// マッチ終了状態を返す
    /// </summary>
    /// <returns>マッチ終了状態</returns>
    public bool IsMatchEnd()
    {
        // The match counts as over once any endResult text is present, whatever battleEnd says.
        return endResult != null;
    }

    /// <summary>
    /// 戦闘結果取得
    /// </summary>
    /// <returns>戦闘結果</returns>
    public string EndResult()
    {
        return endResult;
    }

    /// <summary>
    /// 継続バトルが導入されているかどうか
    /// </summary>
    /// <returns>継続バトルが導入されているかどうか</returns>
    public bool HasMoreBattle()
    {
        return continueBattle;
    }
    #endregion

    public BattleCharacterUpdate[] GetUpdatedUnits(string teamName)
    {
        // A null unitsUpdate gives null; otherwise teamName must be a key, because the Dictionary
        // indexer throws KeyNotFoundException for an absent key.
        return unitsUpdate != null ? unitsUpdate[ teamName ].characters : null;
    }
}
