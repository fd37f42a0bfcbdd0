/*
 * Turns an upcoming match record from the server into a snapshot with read-only properties,
 * copying its ids, schedule and opponent name, and unpacking the opponent's guild name and icon
 * from the serialized opponent data. Two properties give live countdowns to the start and past the
 * end, measured against server time in UTC.
 */
using System;
using BridaFen.Supernova.Client;

public class TournamentMatchParams
{
	public TournamentMatchParams(int dataModelTournamentId, BridaFen.TournamentModule.Model.TournamentUpcomingMatch match)
	{
		DataModelTournamentId = dataModelTournamentId;
		MatchId = match.matchId;
		ZoneId = match.zoneId;
		// A missing opponent id becomes 0.
		OpponentId = match.opponentId ?? 0;
		StartDateTime = match.scheduledStartTime;
		EndDateTime = match.scheduledEndTime;
		OpponentName = match.opponentName;
		// The opponent's guild comes in the user data the opponent registered with.
		var userData = TournamentWrapper.TournamentUserData.Deserialize(match.opponentData) ?? new TournamentWrapper.TournamentUserData();
		// If the opponent data deserializes to null, an empty user data object is used, so the
		// guild name and icon take that object's default values.
		OpponentGuildName = userData.userGuildName;
		OpponentGuildIconId = userData.userGuildIconId;
	}

	public int DataModelTournamentId { get; private set; }

	public string MatchId { get; private set; }

	public string ZoneId { get; private set; }

	public long OpponentId { get; private set; }

	public DateTime StartDateTime { get; private set; }

	public DateTime EndDateTime { get; private set; }

	public string OpponentName { get; private set; }

	public string OpponentGuildName { get; private set; }

	public int OpponentGuildIconId { get; private set; }

	/// <summary>
	/// Start minus now, so it is positive before the match starts.
	/// </summary>
	public TimeSpan TimeTillStart => StartDateTime - ServerTime.CurrentServerTime.ToUniversalTime();

	/// <summary>
	/// Now minus end: negative until EndDateTime passes.
	/// </summary>
	public TimeSpan TimeSinceEnd => ServerTime.CurrentServerTime.ToUniversalTime() - EndDateTime;

	public override string ToString()
	{
		// The text also includes both live countdowns, so two calls made at different times print
		// different text.
		return $"[TournamentMatchParams: DataModelTournamentId={DataModelTournamentId}, MatchId={MatchId}, ZoneId={ZoneId}, OpponentId={OpponentId}, StartDateTime={StartDateTime}, EndDateTime={EndDateTime}, OpponentName={OpponentName}, OpponentGuildName={OpponentGuildName}, OpponentGuildIconId={OpponentGuildIconId}, TimeSinceStart={TimeTillStart}, TimeTillEnd={TimeSinceEnd}]";
	}
}
