/*
 * Adds the server's ugsMessage text to the members inherited from UgsBase.
 */
using LitJson;
using Newtonsoft.Json;

using BridaFen.Common;


/// <summary>
/// ギャマー渡航
/// </summary>
public class GamerUgs : UgsBase
{
    [JsonProperty(PropertyName = "ugsMessage")]
    public string UgsMessage
    {
        get;
        set;
    }
}
