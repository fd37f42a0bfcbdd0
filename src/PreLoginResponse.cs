using LitJson;
using Newtonsoft.Json;

using BridaFen.Common;
using BridaFen.Supernova.Client;


/// <summary>
/// ログインレスポンス
/// </summary>
public class PreLoginResponse : SyncResponse
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public PreLoginResponse()
    {
    }

    /// <summary>
    /// アクティブユーザかどうか
    /// </summary>
    [JsonProperty(PropertyName = "activeUser")]
    public bool ActiveUser
    {
        // False when the key is missing from the reply.
        get;
        set;
    }
}
