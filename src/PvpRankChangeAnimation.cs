using System.Collections;
using ThriftMasterData;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The results popup's league badge: shows the league the player started in and, when the points
/// bar reaches another league, swaps the badge (a new tier) or lights or dims stars (same tier).
/// </summary>
public class PvpRankChangeAnimation : MonoBehaviour {
	[SerializeField]
	private ImageProxy badge;

	[SerializeField]
	private PvpRank rank;

	[SerializeField]
	private Text leagueName;

	[SerializeField]
	private Animator badgeAnimator;

	private PvpLeague league;

	public void Init(PvpLeague startLeague)
	{
		SetLeague(startLeague);
	}

	/// <summary>
	/// A tier change plays "rankUp" or "rankDown" (by EndLP, as PvpRankAnimation does) for its
	/// length before the new badge shows; a star change within the tier only plays its sound.
	/// </summary>
	public IEnumerator AnimateLeagueChange(PvpLeague newLeague)
	{
		if (league == null || newLeague.GetTier() != league.GetTier())
		{
			SoundManager.Instance.PlaySoundEffect(SoundManager.SoundEffect.PvpRankTierUp);
			string animationName = (league == null || league.EndLP < newLeague.EndLP) ? "rankUp" : "rankDown";
			badgeAnimator.CrossFade(animationName, 0);
			AnimationHandler handler = gameObject.GetComponent<AnimationHandler>();
			yield return new WaitForSeconds(handler != null ? handler.GetAnimationDuration(animationName) : 0f);
		}
		else if (newLeague.Id > league.Id)
		{
			SoundManager.Instance.PlaySoundEffect(SoundManager.SoundEffect.PvpRankUp);
		}
		SetLeague(newLeague);
	}

	private void SetLeague(PvpLeague newLeague)
	{
		league = newLeague;
		if (newLeague == null)
		{
			rank.LightUpStars(0);
			return;
		}
		badge.ChangeAsset(AssetPath.GetLeagueIconPath(newLeague.GetTier()));
		rank.LightUpStars(PvpLeague.CalcStarCount(newLeague.Id));
		leagueName.text = newLeague.Name;
	}
}
