/*
 * An immutable round of a bracket zone. The constructor sets every value once, and the private
 * setters keep outside code from changing them. The bracket may be null when the reply carried
 * none.
 */
using System;

namespace BridaFen.TournamentModule.Model
{
	public class TournamentRound
	{
		public TournamentRound(string id, int roundIndex, DateTime startTime, DateTime endTime, DateTime resultTime, TournamentBracket bracket)
		{
			this.id = id;
			this.roundIndex = roundIndex;
			this.startTime = startTime;
			this.endTime = endTime;
			this.resultTime = resultTime;
			this.bracket = bracket;
		}

		public string id { get; private set; }
		public int roundIndex { get; private set; }
		public DateTime startTime { get; private set; }
		public DateTime endTime { get; private set; }
		public DateTime resultTime { get; private set; }
		public TournamentBracket bracket { get; private set; }
	}
}
