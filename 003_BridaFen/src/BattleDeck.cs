using Newtonsoft.Json;

/// <summary>
/// One side of a battle (current version of BattleScene.BattleDeck). A platoon match sends one
/// deck per battle in decks; SwapDecks puts the deck of a battle in characters. The leader is slot 0.
/// </summary>
public class BattleDeck
{
	[JsonProperty("nickname")]
	public string nickname { get; set; }

	[JsonProperty("teamName")]
	public string team;

	[JsonProperty("characters")]
	public BattleCharacter[] characters { get; set; }

	[JsonProperty("decks")]
	public BattleCharacter[][] decks { get; set; }

	[JsonProperty("pvpLeagueId")]
	public int league;

	public BattleCharacter GetLeaderCharacter()
	{
		return characters != null && characters.Length > 0 ? characters[0] : null;
	}

	/// <summary>
	/// Character id of the leader of deck deckIndex, or 0 when there is no such deck or leader.
	/// </summary>
	public int GetDeckLeaderCharacterId(int deckIndex)
	{
		if (decks == null || deckIndex < 0 || deckIndex >= decks.Length) {
			return deckIndex == 0 && GetLeaderCharacter() != null ? GetLeaderCharacter().characterId : 0;
		}
		var deck = decks[deckIndex];
		return deck != null && deck.Length > 0 && deck[0] != null ? deck[0].characterId : 0;
	}

	/// <summary>
	/// Makes deck deckIndex the one that fights; no change when there is no such deck.
	/// </summary>
	public void SwapDecks(int deckIndex)
	{
		if (decks != null && deckIndex >= 0 && deckIndex < decks.Length && decks[deckIndex] != null) {
			characters = decks[deckIndex];
		}
	}
}
