/*
 * Holds the server's opening battle state, one deck per side plus stage events, read from JSON.
 * Lookups take a Const.Team and go through GetBattleDeckByTeam, which maps Player and Enemy to
 * their deck and any other value to null.
 */
using Pathfinding.Serialization.JsonFx;

namespace BattleScene
{
	public class BattleInitResponse : GamerSyncResponse
	{
		[JsonName("playerUnit")]
		public BattleDeck player;
		[JsonName("enemyUnit")]
		public BattleDeck enemy;
		[JsonName("events")]
		public StageEvent[] events;

		public BattleCharacter GetCharacter(Const.Team team, int index)
		{
			BattleDeck battleDeck = GetBattleDeckByTeam(team);
			// An index out of range or a missing deck gives null instead of throwing. The deck's
			// characters array must be non-null, since its Length is read.
			if (battleDeck != null && index >= 0 && index < battleDeck.characters.Length) {
				return battleDeck.characters[index];
			}
			
			return null;
		}

		public BattleCharacter[] GetCharactersByTeam(Const.Team team)
		{
			BattleDeck battleDeck = GetBattleDeckByTeam(team);
			if (battleDeck != null) {
				return battleDeck.characters;
			}
			
			return null;
		}

		/// <summary>
		/// Unlike the other lookups this reads player or enemy directly, so a null deck throws.
		/// Other team values give an empty string.
		/// </summary>
		public string GetTeamName(Const.Team team)
		{
			if (team == Const.Team.Player) {
				return player.team;
			}
			
			if (team == Const.Team.Enemy) {
				return enemy.team;
			}
			
			return string.Empty;
		}

		private BattleDeck GetBattleDeckByTeam(Const.Team team)
		{
			if (team == Const.Team.Player) {
				return player;
			}
			
			if (team == Const.Team.Enemy) {
				return enemy;
			}
			
			return null;
		}
	}
}
