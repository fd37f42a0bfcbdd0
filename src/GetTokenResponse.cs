/*
 * Receives a new OAuth token from the server's oauth_token field when the token is fetched again.
 */
using LitJson;
using Newtonsoft.Json;

using BridaFen.Common;


/// <summary>
/// Tokenを再度取得
/// </summary>
public class GetTokenResponse
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public GetTokenResponse()
    {
    }

    [JsonProperty(PropertyName = "oauth_token")]
    public string OauthToken
    {
        get;
        set;
    }
}
