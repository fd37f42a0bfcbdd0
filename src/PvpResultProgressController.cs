using System;
using System.Collections;
using BridaFen.Common;
using ThriftMasterData;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The results popup's league point bar: fills from the points before the match to the points
/// after it, one league at a time, and tells when a league boundary is crossed.
/// </summary>
public class PvpResultProgressController : MonoBehaviour {
	private const float AnimationDuration = 1.5f;

	[SerializeField]
	private SliderWrapper progressBar;

	[SerializeField]
	private Text pointsLabel;

	[SerializeField]
	private Text gainedLabel;

	public Action<PvpLeague> onLeagueChanged;

	public Action onAnimationEnd;

	/// <summary>
	/// Shows the points gained ("+12" or "-8"); a ranked (LP) match shows the bar of the league the
	/// player was in, an ELO match shows only the rating.
	/// </summary>
	public void Init(Const.PvpRankType rankType, int rankBefore, int gained)
	{
		gainedLabel.text = (gained >= 0 ? "+" : string.Empty) + gained;
		PvpLeague league = rankType == Const.PvpRankType.LP ? PvpLeague.GetLeagueByLP(rankBefore) : null;
		progressBar.gameObject.SetActive(league != null);
		if (league != null)
		{
			progressBar.SetValues(league.StartLP, league.EndLP + 1, rankBefore);
		}
		pointsLabel.text = rankBefore.ToString();
	}

	/// <summary>
	/// Each league passed is filled (or emptied) in turn; reaching another league's points calls
	/// onLeagueChanged with it. With leagues 0-99 and 100-199, 90 to 120 fills 90→100, changes to
	/// the second league, then fills 100→120. onAnimationEnd is called at the end in every case.
	/// </summary>
	public IEnumerator AnimateValueChange(int from, int to, Const.PvpRankType rankType)
	{
		PvpLeague league = rankType == Const.PvpRankType.LP ? PvpLeague.GetLeagueByLP(from) : null;
		int value = from;
		while (league != null)
		{
			int target = (to > value) ? Math.Min(to, league.EndLP + 1) : Math.Max(to, league.StartLP);
			progressBar.SetValues(league.StartLP, league.EndLP + 1, value);
			yield return StartCoroutine(progressBar.AnimateValueChange(target, AnimationDuration));
			value = target;
			// Going down, the league below starts one point under this league's first point.
			PvpLeague next = PvpLeague.GetLeagueByLP((value == to || to > value) ? value : value - 1);
			if (next == null || next.Id == league.Id)
			{
				break;
			}
			league = next;
			if (onLeagueChanged != null)
			{
				onLeagueChanged(league);
			}
		}
		pointsLabel.text = to.ToString();
		if (onAnimationEnd != null)
		{
			onAnimationEnd();
		}
	}
}
