/*
 * Copies a deserialized next-match reply field by field into a TournamentUpcomingMatch; a null
 * match throws NullReferenceException. With no opponent, the id, name and data all become null, so
 * a null opponentId marks the absent opponent.
 */
using BridaFen.TournamentModule.Internal.Model;
using BridaFen.TournamentModule.Model;

namespace BridaFen.TournamentModule.Internal.Factory
{
	public static class UpcomingMatchFactory
	{
		public static TournamentUpcomingMatch createUpcomingMatch(SnovaUpcomingMatch match)
		{
			return new TournamentUpcomingMatch
			{
				matchId = match.MatchId,
				bracketId = match.BracketId,
				zoneId = match.ZoneId,
				roundId = match.RoundId,
				roundIndex = match.RoundIndex,
				tierIndex = match.TierIndex,
				scheduledStartTime = match.ScheduledStartTime,
				scheduledEndTime = match.ScheduledEndTime,
				opponentId = match.Opponent != null ? match.Opponent.UserId : (long?)null,
				opponentName = match.Opponent != null ? match.Opponent.UserName : null,
				opponentData = match.Opponent != null ? match.Opponent.UserData : null
			};
		}
	}
}
