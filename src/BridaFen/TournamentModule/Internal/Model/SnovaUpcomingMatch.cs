/*
 * Holds the JSON shape that Newtonsoft.Json fills from the next-match reply, which
 * UpcomingMatchFactory copies into the public model. The opponent reuses SnovaUser and may be
 * null. Missing integer and date keys read as 0 and DateTime.MinValue.
 */
using System;
using Newtonsoft.Json;

namespace BridaFen.TournamentModule.Internal.Model
{
	/// <summary>
	/// The server's reply to getNextMatch.
	/// </summary>
	public class SnovaUpcomingMatch
	{
		[JsonProperty("matchId")] public string MatchId { get; set; }
		[JsonProperty("bracketId")] public string BracketId { get; set; }
		[JsonProperty("zoneId")] public string ZoneId { get; set; }
		[JsonProperty("roundId")] public string RoundId { get; set; }
		[JsonProperty("roundIndex")] public int RoundIndex { get; set; }
		[JsonProperty("tierIndex")] public int TierIndex { get; set; }
		[JsonProperty("scheduledStartTime")] public DateTime ScheduledStartTime { get; set; }
		[JsonProperty("scheduledEndTime")] public DateTime ScheduledEndTime { get; set; }
		[JsonProperty("opponent")] public SnovaUser Opponent { get; set; }
	}
}
