/*
 * JSON model listing captured character ids and the ids of characters that escaped.
 */
using LitJson;
using Newtonsoft.Json;

using BridaFen.Common;


/// <summary>
/// ギャマー(コマ取り捕獲キャラクター情報)
/// </summary>
public class GamerStageCaptured
{
    [JsonProperty(PropertyName = "charIds")]
    public int[] CharIds;

    [JsonProperty(PropertyName = "escapedIds")]
    public int[] EscapedIds;
}
