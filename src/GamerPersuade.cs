using Newtonsoft.Json;

/// <summary>
/// Gamer and its persuade progress with efficient key access O(1).
/// </summary>
public class GamerPersuade
{
  /// <summary>
  /// Persuade job class.
  /// </summary>
  public class Character
  {
    [JsonProperty("id")]
    public int Id { get; set; }

    [JsonProperty("progress")]
    public int Progress { get; set; }
  }

  [JsonProperty("_id")]
  public long Id { get; set; }

  [JsonProperty("chars")]
  public System.Collections.Generic.Dictionary<string, Character> Characters { get; set; }
}
