using Newtonsoft.Json;

/// <summary>
/// Reply of /fb/connect: whether this was the account's first link to Facebook (the first link
/// sends a gift to the inbox).
/// </summary>
public class FBConnectResponse : SyncResponse
{
	[JsonProperty("firstConnected")]
	public bool FirstConnected { get; set; }
}
