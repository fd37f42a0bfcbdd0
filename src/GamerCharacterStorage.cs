using Newtonsoft.Json;

/// <summary>
/// All gamer's possessed character is storage in gamer's confidential data.
/// There are a dictionary of id-to-character relationship.
/// You can no longer use character's id as list index.
/// </summary>
public class GamerCharacterStorage
{
  [JsonProperty("_id")]
  public long Id { get; set; }

  /// <summary>
  /// Contains both gamer's decks and party items
  /// </summary>
  [JsonProperty("characters")]
  public System.Collections.Generic.Dictionary<string, Gamer.Character> Characters { get; set; }

  public Gamer.Character GetCharacter(int charId)
  {
    // Keys are the character id as a decimal string, so lookups convert the int first; a missing
    // id gives null rather than throwing.
    if (!Characters.ContainsKey(charId.ToString()))
    {
      return null;
    }
    
    return Characters[charId.ToString()];
  }
}
