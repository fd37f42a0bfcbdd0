using UnityEngine;

/// <summary>
/// One row of a leaderboard; the current gamer's own row is highlighted.
/// </summary>
public class LeaderboardCell : MonoBehaviour
{
	[SerializeField] private GameObject _highlight = null;

	public LeaderboardResponse.LeaderboardRow LeaderboardRow { get; set; }

	public void HighlightUser(bool highlight)
	{
		_highlight.SetActive(highlight);
	}
}
