/*
 * Holds the fields of a PvP match start request under fixed JSON names. The constructor casts the
 * three enum arguments to their integer values, so the body carries numbers, and the private
 * setters mean only the constructor sets the values.
 */
using BridaFen.Common;
using Newtonsoft.Json;

/// <summary>
/// Body of /pvp/start: the energy spent, the league to match in (0 for none) and the kind of match.
/// </summary>
public class PvpMatchRequest
{
	[JsonProperty("energy")]
	public int Energy { get; private set; }

	[JsonProperty("leagueId")]
	public int LeagueId { get; private set; }

	[JsonProperty("matchupType")]
	public int MatchupType { get; private set; }

	[JsonProperty("rankType")]
	public int RankType { get; private set; }

	[JsonProperty("battleType")]
	public int BattleType { get; private set; }

	/// <summary>
	/// The match screen passes the opponent's tag here for a head-to-head match and null otherwise.
	/// </summary>
	[JsonProperty("matchupData")]
	public string MatchupData { get; private set; }

	/// <summary>
	/// The match screen passes 0 when the match has no tournament.
	/// </summary>
	[JsonProperty("tournamentId")]
	public int TournamentId { get; private set; }

	public PvpMatchRequest(int energy, int leagueId, Const.PvpMatchupType matchupType, Const.PvpRankType rankType, Const.PvpBattleType battleType, string matchupData, int tournamentId)
	{
		Energy = energy;
		LeagueId = leagueId;
		MatchupType = (int)matchupType;
		RankType = (int)rankType;
		BattleType = (int)battleType;
		MatchupData = matchupData;
		TournamentId = tournamentId;
	}
}
