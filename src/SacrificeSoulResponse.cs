/*
 * Sync response flag telling whether the sacrifice newly awakened the character, read from
 * "newlyAwakened".
 */
using Newtonsoft.Json;
using BridaFen.Common;

public class SacrificeSoulResponse : SyncResponse
{
    [JsonProperty("newlyAwakened")]
    public bool NewlyAwakened { get; set; }
}
