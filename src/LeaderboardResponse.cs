using Newtonsoft.Json;

/// <summary>
/// A leaderboard as the server sends it: one row per ranked gamer.
/// </summary>
public class LeaderboardResponse
{
	public class LeaderboardRow
	{
		[JsonProperty("id")]
		public long Id { get; set; }
	}

	[JsonProperty("rows")]
	public LeaderboardRow[] Rows { get; set; }
}
