/*
 * Defines the JSON shapes that Newtonsoft.Json fills from the bracket reply. Zones hold rounds,
 * each round may carry one bracket, and a bracket holds a root match and a consolation match.
 * Matches nest through previousMatches, so each bracket forms a tree rooted at matchTree that
 * TournamentBracketZoneFactory walks recursively.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BridaFen.TournamentModule.Internal.Model
{
	/// <summary>
	/// The server's reply to getBrackets: the player's zones, each with its rounds' bracket trees.
	/// </summary>
	public class SnovaPlayerBrackets
	{
		[JsonProperty("zones")] public List<SnovaBracketZone> Zones { get; set; }
	}

	public class SnovaBracketZone
	{
		[JsonProperty("zoneId")] public string ZoneId { get; set; }
		/// <summary>
		/// A missing key leaves DateTime at its default, DateTime.MinValue, and no error is raised.
		/// </summary>
		[JsonProperty("registeredAt")] public DateTime RegisteredAt { get; set; }
		[JsonProperty("rounds")] public List<SnovaRound> Rounds { get; set; }
	}

	public class SnovaRound
	{
		[JsonProperty("id")] public string Id { get; set; }
		[JsonProperty("roundIndex")] public int RoundIndex { get; set; }
		[JsonProperty("startTime")] public DateTime StartTime { get; set; }
		[JsonProperty("endTime")] public DateTime EndTime { get; set; }
		[JsonProperty("resultTime")] public DateTime ResultTime { get; set; }
		[JsonProperty("bracket")] public SnovaBracket Bracket { get; set; }
	}

	public class SnovaBracket
	{
		[JsonProperty("id")] public string Id { get; set; }
		[JsonProperty("matchTree")] public SnovaMatch MatchTree { get; set; }
		[JsonProperty("consolationMatch")] public SnovaMatch ConsolationMatch { get; set; }
	}

	public class SnovaMatch
	{
		[JsonProperty("id")] public string Id { get; set; }
		[JsonProperty("scheduledStartTime")] public DateTime ScheduledStartTime { get; set; }
		[JsonProperty("scheduledEndTime")] public DateTime ScheduledEndTime { get; set; }
		/// <summary>
		/// These are nullable, so a JSON null or a missing key reads as null instead of failing to
		/// convert.
		/// </summary>
		[JsonProperty("winnerId")] public long? WinnerId { get; set; }
		[JsonProperty("loserId")] public long? LoserId { get; set; }
		[JsonProperty("users")] public List<SnovaUser> Users { get; set; }
		[JsonProperty("previousMatches")] public List<SnovaMatch> PreviousMatches { get; set; }
	}

	public class SnovaUser
	{
		/// <summary>
		/// UserId is a plain long: a JSON null here fails deserialization, while a missing key
		/// leaves 0.
		/// </summary>
		[JsonProperty("userId")] public long UserId { get; set; }
		[JsonProperty("userName")] public string UserName { get; set; }
		[JsonProperty("userData")] public string UserData { get; set; }
	}
}
