using Newtonsoft.Json;
using CodeStage.AntiCheat.ObscuredTypes;

public class AbsolveResponse : SyncResponse
{
    [JsonProperty("soulId")]
    public int SoulId { get; set; }
}
