/*
 * Sync response that carries the gold awarded, read from the "goldAwarded" JSON field.
 */
using Newtonsoft.Json;
using BridaFen.Common;

public class DismissResponse : SyncResponse
{
    [JsonProperty("goldAwarded")]
    public int GoldAwarded { get; set; }

}
