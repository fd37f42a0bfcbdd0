using System.Collections.Generic;

using LitJson;
using Newtonsoft.Json;

using BridaFen.Common;
using BridaFen.Supernova.Client;


/// <summary>
/// ログインレスポンス
/// </summary>
public class LoginResponse : SupernovaResponse
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public LoginResponse()
    {
    }

    /// <summary>
    /// 同期情報
    /// </summary>
    public GamerSync GamerSync
    {
        // These properties have no JsonProperty, so they bind by property name.
        get;
        set;
    }

    /// <summary>
    /// ギャマー
    /// </summary>
    public Gamer Gamer
    {
        get;
        set;
    }

    /// <summary>
    /// ギャマー進行状況
    /// </summary>
    public GamerProgress GamerProgress
    {
        get;
        set;
    }

    /// <summary>
    /// ギャマーステージ情報
    /// </summary>
    public GamerCurrentStage GamerCurrentStage
    {
        get;
        set;
    }

    /// <summary>
    /// ギャマー説得情報
    /// </summary>
    public GamerPersuade GamerPersuade
    {
        get;
        set;
    }

    /// <summary>
    /// イベントステータス
    /// </summary>
    public EventStatus EventStatus
    {
        get;
        set;
    }

    /// <summary>
    /// ギャマーキャラクターストレージ情報
    /// </summary>
    [JsonProperty(PropertyName = "characterStorage")]
    public GamerCharacterStorage GamerCharacterStorage
    {
        // The remaining properties use explicit keys that differ from the property names.
        get;
        set;
    }

    /// <summary>
    /// ギャマーUGSマップ情報
    /// </summary>
    [JsonProperty(PropertyName = "gamerUgs")]
    public GamerUgs GamerUgs
    {
        get;
        set;
    }

    /// <summary>
    /// ギルド情報
    /// </summary>
    [JsonProperty(PropertyName = "guildData")]
    public GuildData GuildData
    {
        get;
        set;
    }

    /// <summary>
    /// ガチャ情報
    /// </summary>
    [JsonProperty(PropertyName = "globalLimitedGachaInfo")]
    public Dictionary<string, GachaSync.GachaRefreshItem> GachaRefreshInfo
    {
        // Keyed by the string key the server sends for each gacha.
        get;
        set;
    }
}
