using Pathfinding.Serialization.JsonFx;
using BridaFen.Supernova.Client;
using ThriftMasterData;

namespace BattleScene {
	public class BattleDeck
	{
		[JsonName("nickname")]
		public string nickname { get; set; }

		/// <summary>
		/// Field team reads JSON key teamName, and league reads pvpLeagueId.
		/// </summary>
		[JsonName("teamName")]
		public string team;

		[JsonName("characters")]
		public BattleCharacter[] characters { get; set; }

		[JsonName("pvpLeagueId")]
		public int league;
	}
}
