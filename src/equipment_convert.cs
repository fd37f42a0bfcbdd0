/*
 * Request and response bodies for converting equipment: the request sends the material UUIDs in
 * order, and the response returns one crafted UUID.
 */
using Newtonsoft.Json;

public class EquipmentConvertRequest
{
    public EquipmentConvertRequest(EquipmentStats[] materials)
    {
        UUIDs = new int[materials.Length];
        for (int i = 0; i < materials.Length; i++)
        {
            UUIDs[i] = materials[i].UUID;
        }
    }

    [JsonProperty("uuids")]
    public int[] UUIDs { get; private set; }
}

public class EquipmentConvertResponse : SyncResponse
{
    [JsonProperty("craftedUuid")]
    public int CrafitedUUID { get; private set; }
}
