/*
 * JSON model of a gamer's skill points and per-character state, keyed by character id as text,
 * plus a query for whether a character is dead.
 */
using System.Collections.Generic;

using LitJson;
using Newtonsoft.Json;

using BridaFen.Common;


/// <summary>
/// ギャマー(国取り)
/// </summary>
public class GamerSD
{
    /// <summary>
    /// EXキャラ情報
    /// </summary>
    public class GamerSDCharacter
    {
        [JsonProperty(PropertyName = "charId")]
        public int CharId
        {
            get;
            set;
        }
        /// <summary>
        /// A value of zero or below is what IsCharacterDead treats as dead.
        /// </summary>
        [JsonProperty(PropertyName = "curHP")]
        public int CurrentHp
        {
            get;
            set;
        }
        [JsonProperty(PropertyName = "cooldn")]
        public int Cooldown
        {
            get;
            set;
        }
    }

    #region Request parameters

    /// <summary>
    /// スキルPt
    /// </summary>
    [JsonProperty(PropertyName = "skillPt")]
    public int SkillPt
    {
        get;
        set;
    }

    /// <summary>
    /// キャラ一覧
    /// </summary>
    [JsonProperty(PropertyName = "chars")]
    public Dictionary<string, GamerSDCharacter> Chars
    {
        get;
        set;
    }

    #endregion

    #region Constructor

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public GamerSD()
    {
    }

    #endregion

    #region Server Query Methods

    /// <summary>
    /// キャラクターの死亡状態を取得
    /// </summary>
    /// <param name="characterId">キャラID</param>
    /// <returns>True: 死亡状態</returns>
    public bool IsCharacterDead(int characterId)
    {
        // The int id is converted to its string form because the keys are strings, e.g. 12 is
        // looked up as "12".
        GamerSDCharacter character = Chars.TryGetValue(characterId.ToString());
        // A character absent from Chars reads as alive; only a present entry with HP at or below
        // 0, e.g. -5, gives true.
        return (character != null && character.CurrentHp <= 0);
    }
    #endregion
}
