using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// The player's squads, one set per mode, built from the id maps the server sends.
/// </summary>
public partial class Gamer
{
  /// <summary>A squad as the older selection screens hold it (SelectionInfo, SquadManager).</summary>
  public class Deck : global::Deck
  {
    /// <summary>The skill cooldown of each slot's commander, -1 for an empty slot; null when not tracked.</summary>
    public int[] Cooldowns { get; set; }
  }

  [JsonIgnore]
  public GamerDeck Decks { get; set; } = new GamerDeck();

  [JsonIgnore]
  public GamerPvpDeck PvpDecks { get; set; } = new GamerPvpDeck();

  [JsonIgnore]
  public GamerUgsDeck UgsDecks { get; set; } = new GamerUgsDeck();

  [JsonIgnore]
  public GamerPlatoonDeck PlatoonDecks { get; set; } = new GamerPlatoonDeck();

  [JsonIgnore]
  public GamerDeck RaidDecks { get; set; } = new GamerDeck();

  [JsonProperty("decks")]
  Dictionary<string, global::Deck> DeckMap { set { Decks = new GamerDeck(value); } }

  [JsonProperty("pvpDecks")]
  Dictionary<string, PvpDeck> PvpDeckMap { set { PvpDecks = new GamerPvpDeck(value); } }

  [JsonProperty("ugsDecks")]
  Dictionary<string, UgsDeck> UgsDeckMap { set { UgsDecks = new GamerUgsDeck(value); } }

  [JsonProperty("platoonDecks")]
  Dictionary<string, PlatoonDeck> PlatoonDeckMap { set { PlatoonDecks = new GamerPlatoonDeck(value); } }

  [JsonProperty("raidDecks")]
  Dictionary<string, global::Deck> RaidDeckMap { set { RaidDecks = new GamerDeck(value); } }
}
