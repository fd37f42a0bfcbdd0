using System;

namespace BridaFen.TournamentModule.Model
{
	/// <summary>
	/// The player's next match: where it sits in the tournament, when it is played, and the
	/// opponent once one is drawn (opponentId null or 0 before).
	/// </summary>
	public class TournamentUpcomingMatch
	{
		public string matchId { get; set; }
		public string bracketId { get; set; }
		public string zoneId { get; set; }
		public string roundId { get; set; }
		public int roundIndex { get; set; }
		public int tierIndex { get; set; }
		public DateTime scheduledStartTime { get; set; }
		public DateTime scheduledEndTime { get; set; }
		public long? opponentId { get; set; }
		public string opponentName { get; set; }
		public string opponentData { get; set; }
	}
}
