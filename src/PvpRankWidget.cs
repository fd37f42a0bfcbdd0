using ThriftMasterData;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's league as the match scene shows it: badge, stars within the tier, league name and
/// the points multiplier.
/// </summary>
public class PvpRankWidget : MonoBehaviour
{
	[SerializeField]
	private ImageProxy badge;

	[SerializeField]
	private PvpRank rank;

	[SerializeField]
	private Text leagueName;

	[SerializeField]
	private Text multiplierLabel;

	public void SetLeagueAndMultiplier(PvpLeague league, double multiplier)
	{
		badge.ChangeAsset(AssetPath.GetLeagueIconPath(league.GetTier()));
		rank.LightUpStars(PvpLeague.CalcStarCount(league.Id));
		leagueName.text = league.Name;
		multiplierLabel.text = "x " + multiplier;
	}
}
