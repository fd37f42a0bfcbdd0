/*
 * Reply holding the ids returned under sharedWith after a raid boss is shared.
 */
using Newtonsoft.Json;
using BridaFen.Common;
using BridaFen.Supernova.Client;

public class RaidBossShareResponse : SyncResponse
{
    [JsonProperty(PropertyName = "sharedWith")]
    public long[] SharedWith;
}
