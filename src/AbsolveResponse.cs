/*
 * Adds a soul id, read from the "soulId" JSON key, to a sync reply.
 */
using Newtonsoft.Json;

public class AbsolveResponse : SyncResponse
{
    [JsonProperty("soulId")]
    public int SoulId { get; set; }
}
