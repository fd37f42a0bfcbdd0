/*
 * Turns a deserialized server bracket zone into the tournament model: each round is copied with
 * its bracket, and createMatch rebuilds each match tree recursively through its previous matches.
 * A null round list becomes an empty list, while a null bracket, match, user list or
 * previous-match list stays null in the result.
 */
using System.Collections.Generic;
using System.Linq;
using BridaFen.TournamentModule.Internal.Model;
using BridaFen.TournamentModule.Model;

namespace BridaFen.TournamentModule.Internal.Factory
{
	/// <summary>
	/// Builds the bracket model from the server's reply, match trees included.
	/// </summary>
	public static class TournamentBracketZoneFactory
	{
		public static TournamentBracketZone createTournamentBracketZone(SnovaBracketZone zone)
		{
			var rounds = (zone.Rounds ?? new List<SnovaRound>()).Select(r => new TournamentRound(r.Id, r.RoundIndex, r.StartTime, r.EndTime, r.ResultTime,
				r.Bracket == null ? null : new TournamentBracket(r.Bracket.Id, createMatch(r.Bracket.MatchTree), createMatch(r.Bracket.ConsolationMatch)))).ToList();
			return new TournamentBracketZone(zone.ZoneId, zone.RegisteredAt, rounds);
		}

		static TournamentMatch createMatch(SnovaMatch match)
		{
			if (match == null)
			{
				return null;
			}
			var users = match.Users == null ? null : match.Users.Select(u => new TournamentUser(u.UserId, u.UserName, u.UserData)).ToList();
			var previous = match.PreviousMatches == null ? null : match.PreviousMatches.Select(createMatch).ToList();
			// The two arguments after users are always passed as null here, whatever the reply
			// held.
			return new TournamentMatch(match.Id, match.ScheduledStartTime, match.ScheduledEndTime, match.WinnerId, match.LoserId, users, null, null, previous);
		}
	}
}
