using LitJson;
using Newtonsoft.Json;
using BridaFen.Common;
using BridaFen.Supernova.Client;

/// <summary>
/// PVP情報取得レスポンス
/// </summary>
public class PvpStatusResponse : SyncResponse
{
    /// <summary>
    /// ギルド情報
    /// </summary>
    [JsonProperty(PropertyName = "guildData")]
    public GuildData GuildData;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public PvpStatusResponse()
    {

    }

    /// <summary>
    /// ギャマーPVP情報
    /// </summary>
    [JsonProperty( PropertyName = "pvpStats" )]
    public GamerPvp updatedPvpStats
    {
        // Property names stay lower case here; the JSON keys differ from them.
        get;
        set;
    }

    /// <summary>
    /// ギャマーPVPバトル情報
    /// </summary>
    [JsonProperty( PropertyName = "pvpBattle" )]
    public PvpBattle pvpBattle
    {
        // Null when the server omits it.
        get;
        set;
    }
}
