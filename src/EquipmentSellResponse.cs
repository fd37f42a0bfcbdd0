using Newtonsoft.Json;

/// <summary>
/// Server reply to selling several gear or souls at once: the uuids sold and the gold paid for them.
/// </summary>
public class EquipmentSellResponse : SyncResponse
{
    [JsonProperty("uuids")]
    public int[] Ids { get; set; }

    [JsonProperty("price")]
    public int Price { get; set; }
}
