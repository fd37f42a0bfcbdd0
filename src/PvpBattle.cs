using LitJson;
using Newtonsoft.Json;
using BridaFen.Common;

/// <summary>
/// ギャマーPVP情報
/// </summary>
public class PvpBattle
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public PvpBattle()
    {

    }

    /// <summary>
    /// PVPバトルID
    /// </summary>
    [JsonProperty( PropertyName = "_id" )]
    public long Id
    {
        // _id key holds the numeric battle id.
        get;
        set;
    }

    /// <summary>
    /// 現在のバトル
    /// </summary>
    [JsonProperty( PropertyName = "current_battle" )]
    public string CurrentBattle
    {
        get;
        set;
    }

    /// <summary>
    /// PVPバトル用チャンネルID
    /// </summary>
    [JsonProperty( PropertyName = "channel_id" )]
    public string ChannelId
    {
        // Channel used for real-time battle messages.
        get;
        set;
    }
}
