using Newtonsoft.Json;
using SELLEVAN.Bank.Datastore;
using CodeStage.AntiCheat.ObscuredTypes;

public class AbsolveResponse : SyncResponse
{
    [JsonProperty("soulId")]
    public int SoulId { get; set; }
}
