/*
 * Holds Google Play Games identifiers as string constants: twenty-one achievement IDs and one
 * leaderboard ID, each field mapping a code-friendly name to its ID text.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

/// <summary>
/// The members are const, so code in other assemblies gets their values copied in at compile time;
/// after an ID changes here, those assemblies must be rebuilt to pick it up.
/// </summary>
public static class GooglePlayGamesConstants
{
	public const string achievement_the_conqueror = "ACHIEVEMENT_ID_THE_CONQUEROR";
	public const string achievement_talent_agency = "ACHIEVEMENT_ID_TALENT_AGENCY";
	public const string achievement_the_slayer = "ACHIEVEMENT_ID_THE_SLAYER";
	public const string achievement_adventures_ahoy = "ACHIEVEMENT_ID_ADVENTURES_AHOY";
	public const string achievement_galaxy = "ACHIEVEMENT_ID_GALAXY";
	public const string achievement_smooth_talker = "ACHIEVEMENT_ID_SMOOTH_TALKER";
	public const string achievement_superstar = "ACHIEVEMENT_ID_SUPERSTAR";
	public const string achievement_campaign_completionist = "ACHIEVEMENT_ID_CAMPAIGN_COMPLETIONIST";
	public const string achievement_to_battle = "ACHIEVEMENT_ID_TO_BATTLE";
	/// <summary>
	/// This is the only leaderboard entry; every other constant is an achievement ID with the
	/// achievement_ prefix.
	/// </summary>
	public const string leaderboard_arena_ranking = "LEADERBOARD_ID_ARENA_RANKING";
	public const string achievement_a_challenger_awaits = "ACHIEVEMENT_ID_A_CHALLENGER_AWAITS";
	public const string achievement_pact_apprentice = "ACHIEVEMENT_ID_PACT_APPRENTICE";
	public const string achievement_stunning_streaker = "ACHIEVEMENT_ID_STUNNING_STREAKER";
	public const string achievement_pact_expert = "ACHIEVEMENT_ID_PACT_EXPERT";
	public const string achievement_the_destroyer = "ACHIEVEMENT_ID_THE_DESTROYER";
	public const string achievement_lucky_streak = "ACHIEVEMENT_ID_LUCKY_STREAK";
	public const string achievement_arena_fanatic = "ACHIEVEMENT_ID_ARENA_FANATIC";
	public const string achievement_shining_star = "ACHIEVEMENT_ID_SHINING_STAR";
	public const string achievement_pact_master = "ACHIEVEMENT_ID_PACT_MASTER";
	public const string achievement_win_or_lose = "ACHIEVEMENT_ID_WIN_OR_LOSE";
	public const string achievement_the_butcher = "ACHIEVEMENT_ID_THE_BUTCHER";
	public const string achievement_story_sage = "ACHIEVEMENT_ID_STORY_SAGE";
}
