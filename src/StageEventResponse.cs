/*
 * Maps a sync response carrying an array of stage events.
 */
using Newtonsoft.Json;
using BridaFen.Supernova.Client;


public class StageEventResponse : SyncResponse
{
	[JsonProperty("events")]	public StageEvent[]							StageEvents											{ get; set; }
}
