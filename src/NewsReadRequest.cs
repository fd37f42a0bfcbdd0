using Newtonsoft.Json;

/// <summary>
/// Body of /news/markread: the ids of the news the player has opened.
/// </summary>
public class NewsReadRequest
{
    [JsonProperty("newsIds")]
    public int[] NewsIds;

    public NewsReadRequest(int newsId) : this(new int[] { newsId })
    {
    }

    public NewsReadRequest(int[] newsIds)
    {
        NewsIds = newsIds;
    }
}
