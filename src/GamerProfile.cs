using Newtonsoft.Json;
using System.Collections.Generic;

/// <summary>
/// This class holds player's profile and decks (alongwith weapons)
/// </summary>
public class GamerProfile
{
  [JsonProperty("id")]
  public long Id { get; set; }

  [JsonProperty("nickname")]
  public string Nickname { get; set; }

  [JsonProperty("decks")]
  public List<List<Gamer.Character>> Decks { get; set; }

  [JsonProperty("pvpDecks")]
  public List<List<Gamer.Character>> PvpDecks { get; set; }

  [JsonProperty("platoonDecks")]
  public List<List<Gamer.Character>> PlatoonDecks { get; set; }

  [JsonProperty("ugsDecks")]
  public List<List<Gamer.Character>> UgsDecks { get; set; }

  [JsonProperty("souls")]
  public Dictionary<string, Gamer.Equipment> Souls { get; set; }

  [JsonProperty("gear")]
  public Dictionary<string, Gamer.Equipment> Gear { get; set; }
}

/// <summary>
/// Request to get the player profile with optional decks parameter.
/// In battle, only pve decks are displays.
/// In survey, it requires all decks (pve, pvp, platoon and ugs).
/// In menu (ability screen) we can set it to none since player
/// already in the ability page and his profile is retrieved simultaneously.
/// </summary>
public struct GamerProfileRequest
{
  public struct DeckOptions
  {
    [JsonProperty("includePveDeck")]
    public bool IncludePveDeck;

    [JsonProperty("includePvpDeck")]
    public bool IncludePvpDeck;

    [JsonProperty("includePlatoonDeck")]
    public bool IncludePlatoonDeck;

    [JsonProperty("includeUgsDeck")]
    public bool IncludeUgsDeck;

    public override string ToString()
    {
      // The options are serialized as JSON and placed as the options value of the query string
      // built below.
      return JsonConvert.SerializeObject(this);
    }
  }

  public long GamerId;
  public DeckOptions Options;

  public override string ToString()
  {
    // Produces "gamerId=<id>&options=<json>"; the JSON is inserted without URL encoding.
    return string.Format("gamerId={0}&options={1}", GamerId, Options.ToString());
  }
}
