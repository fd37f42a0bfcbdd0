using System;
using System.Collections.Generic;

namespace BridaFen.TournamentModule.Model
{
	/// <summary>
	/// The player's brackets in one zone, a round each.
	/// </summary>
	public class TournamentBracketZone
	{
		public TournamentBracketZone(string zoneId, DateTime registeredAt, List<TournamentRound> rounds)
		{
			this.zoneId = zoneId;
			this.registeredAt = registeredAt;
			this.rounds = rounds;
		}

		public string zoneId { get; private set; }
		public DateTime registeredAt { get; private set; }
		public List<TournamentRound> rounds { get; private set; }
	}
}
