/*
 * Holds gamer state from the server in nullable fields so a partial payload can be merged into an
 * existing instance. Sync copies a field only when the incoming value is non-null. The read-only
 * properties report 0 for any value never received.
 */
using System.Collections.Generic;

using Newtonsoft.Json;


/// <summary>
/// ギャマー情報
/// </summary>
public class GamerSync
{
    #region Request parameters

    /// <summary>
    /// GamerId
    /// </summary>
    [JsonProperty(PropertyName = "_id")]
    public long? _id;

    public long Id
    {
        get
        {
            // An id never received reads as 0.
            return _id ?? 0;
        }
    }


    /// <summary>
    /// 戦術
    /// </summary>
    [JsonProperty(PropertyName = "tacticsStates")]
    public Dictionary<string, int> TacticsStates
    {
        get;
        set;
    }

    /// <summary>
    /// Nullable so Sync can tell an absent value from a real 0.
    /// </summary>
    [JsonProperty(PropertyName = "maxBattleEnergy")]
    public int? _maxBattleEnergy;
    public int MaxBattleEnergy
    {
        get
        {
            return _maxBattleEnergy ?? 0;
        }
    }

    [JsonProperty(PropertyName = "maxEnergy")]
    public int? _maxEnergy;
    public int MaxEnergy
    {
        get
        {
            return _maxEnergy ?? 0;
        }
    }

    [JsonProperty(PropertyName = "maxRaidBossBattleEnergy")]
    public int? _maxRaidBossBattleEnergy;
    public int MaxRaidBossBattleEnergy
    {
        get
        {
            return _maxRaidBossBattleEnergy ?? 0;
        }
    }

    [JsonProperty(PropertyName = "giftCount")]
    public int? _giftCount;
    public int GiftCount
    {
        get
        {
            return _giftCount ?? 0;
        }
    }
    #endregion

    #region Server Query Methods

    /// <summary>
    /// 流入データ確認
    /// </summary>
    /// <param name="sync">プロパティ</param>
    public void Sync(GamerSync sync)
    {
        // Each line keeps the current value when the incoming one is null, e.g. a payload with
        // only giftCount 3 sets GiftCount to 3 and leaves every other field unchanged.
        _id = sync._id ?? _id;
        TacticsStates = sync.TacticsStates ?? TacticsStates;
        _maxBattleEnergy  = sync._maxBattleEnergy ?? _maxBattleEnergy;
        _maxEnergy  = sync._maxEnergy ?? _maxEnergy;
        _maxRaidBossBattleEnergy  = sync._maxRaidBossBattleEnergy ?? _maxRaidBossBattleEnergy;
        _giftCount = sync._giftCount ?? _giftCount;
    }
    #endregion
}
