using Pathfinding.Serialization.JsonFx;
using BridaFen.Supernova.Client;
using ThriftMasterData;
using Newtonsoft.Json;

	public class BattleDeck
	{
		[JsonName("nickname")]
		public string nickname { get; set; }

		/// <summary>
		/// Field team reads JSON key teamName, and league reads pvpLeagueId.
		/// </summary>
		[JsonName("teamName")]
		[JsonProperty("teamName")]
		public string team;

		[JsonName("characters")]
		public BattleCharacter[] characters { get; set; }

		[JsonName("pvpLeagueId")]
		[JsonProperty("pvpLeagueId")]
		public int league;

		/// <summary>
		/// A platoon match's decks, one per battle; SwapDecks puts the deck of a battle in
		/// characters. The leader is slot 0.
		/// </summary>
		public BattleCharacter[][] decks { get; set; }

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
