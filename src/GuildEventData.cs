using Newtonsoft.Json;


/// <summary>
/// ギルドランキング報酬受け取り情報
/// </summary>
public class GuildEventData : EventData
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public GuildEventData()
    {
    }

    /// <summary>
    /// 報酬を受け取ったかどうか
    /// </summary>
    [JsonProperty(PropertyName = "receivedLbReward")]
    public bool ReceivedLbReward
    {
        // False when the server omits the flag.
        get;
        set;
    }
}
