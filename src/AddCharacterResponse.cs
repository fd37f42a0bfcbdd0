using Newtonsoft.Json;

/// <summary>
/// What adding a character to the roster did: a new commander, or an ascension of one already
/// owned ("ascension"), with the amount gained.
/// </summary>
public class AddCharacterResponse
{
    [JsonProperty("type")]
    public string Type { get; set; }

    [JsonProperty("characterId")]
    public int CharacterId { get; set; }

    [JsonProperty("value")]
    public int Value { get; set; }
}
