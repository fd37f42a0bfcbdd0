using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The results popup's record after a win: battles, wins and win streak, then the league points
/// the win earned (base, live match and round KO bonuses, the streak multiplier and the total),
/// shown line by line.
/// </summary>
public class PvpResultStatsController : MonoBehaviour {
	private const float LineDelay = 0.3f;

	[SerializeField]
	private Text totalBattles;

	[SerializeField]
	private Text battlesWon;

	[SerializeField]
	private Text winStreak;

	[SerializeField]
	private GameObject lpDetail;

	[SerializeField]
	private Text baseLp;

	[SerializeField]
	private Text liveMatchBonus;

	[SerializeField]
	private Text roundKOBonus;

	[SerializeField]
	private Text multiplier;

	[SerializeField]
	private Text totalLp;

	[SerializeField]
	private GameObject[] lines;

	public event Action AnimationComplete;

	/// <summary>
	/// A result without league point details (before v3) shows only the record.
	/// </summary>
	public void Initialize(PvpResult result)
	{
		totalBattles.text = result.totalBattles.ToString();
		battlesWon.text = result.totalBattlesWon.ToString();
		winStreak.text = result.winStreakAfter.ToString();
		PvpResult.LpDetailDesc detail = result.LpDetail;
		lpDetail.SetActive(detail != null);
		if (detail != null)
		{
			baseLp.text = detail.BaseWin.ToString();
			liveMatchBonus.text = "+" + detail.LiveMatchBonus;
			roundKOBonus.text = "+" + detail.RoundKOBonus;
			multiplier.text = "x " + detail.Multiplier;
			totalLp.text = detail.Total.ToString();
		}
		foreach (GameObject line in lines)
		{
			line.SetActive(false);
		}
	}

	public IEnumerator ShowResults()
	{
		foreach (GameObject line in lines)
		{
			yield return new WaitForSeconds(LineDelay);
			line.SetActive(true);
		}
		yield return new WaitForSeconds(LineDelay);
		if (AnimationComplete != null)
		{
			AnimationComplete();
		}
	}
}
