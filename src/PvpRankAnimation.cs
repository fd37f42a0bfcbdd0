/*
 * Animates a PvP rank change on a badge. If the league icon changes, it plays a rank-up or
 * rank-down animation that swaps the current badge for the new one. Otherwise it lights or dims
 * the gained or lost stars with particle effects. InitVisual hands the star sprites to both badges
 * and sets the starting league, and it should run before UpdateIcon; Start does this from the
 * gamer's PvP LP when autoInit is set. UpdateIcon is a coroutine that yields until the swap
 * animations finish.
 */
using UnityEngine;
using System.Collections;

public class PvpRankAnimation : MonoBehaviour
{
	public GameObject winStarParticle;
	public GameObject loseStarParticle;
	
	public LegacyPvPRankIconProxy currentRankBadge;
	public Animator currentRankAnimator;
	public GameObject currentRankUp;
	public GameObject currentRankDown;
	public GameObject currentRankGlow;
	
	public LegacyPvPRankIconProxy newRankBadge;
	public Animator newRankAnimator;
	public GameObject newRankUp;
	public GameObject newRankDown;
	public GameObject newRankGlow;
	
	public UISprite[] stars;
	public bool autoInit = false;
	
	void Start()		
	{
		if (autoInit)
		{
			var pvpLp = BridaFen.Supernova.Client.ModelManager.Instance.Get<Gamer>().Pvp;
			var league = BBUtils.GetLeagueByLP(pvpLp.Lp);
			InitVisual(league);
		}
	}
	
	public void InitVisual(ThriftMasterData.PvpLeague league)
	{
		currentRankBadge.Stars = stars;
		newRankBadge.Stars = stars;

		currentRankBadge.LightUpStars(0);
		currentRankBadge.League = league;
	}
	
	public IEnumerator UpdateIcon(ThriftMasterData.PvpLeague curLeague, ThriftMasterData.PvpLeague newLeague)
	{
		var curLeagueIconPath = AssetPath.GetLeagueIconPath(curLeague.GetTier());
		var newLeagueIconPath = AssetPath.GetLeagueIconPath(newLeague.GetTier());
		
		int curStarCount = LegacyPvPRankIconProxy.GetStarCount(curLeague);
		int newStarCount = LegacyPvPRankIconProxy.GetStarCount(newLeague);
		
		// A tier change is detected by comparing icon paths, so leagues that share an icon only
		// change stars.
		if (curLeagueIconPath != newLeagueIconPath)
		{
			// The Icon is different, play sound.
			SoundManager.Instance.PlaySoundEffect(SoundManager.SoundEffect.PvpRankTierUp);
			newRankBadge.League = newLeague;
			// Promotion means the new league has a higher EndLP than the current one.
			yield return StartCoroutine(AnimateIconSwap(newLeagueIconPath, curLeague.EndLP < newLeague.EndLP));
		}
		else {
			var starColor = currentRankBadge.StarColor;
			if (newStarCount > curStarCount)
			{
				SoundManager.Instance.PlaySoundEffect(SoundManager.SoundEffect.PvpRankUp);
				// Both branches pass the higher count first. For example, going from 1 to 3 stars
				// lights indices 2 and 1, and going from 3 to 1 dims the same indices, with no
				// sound played for a loss.
				UpdateStars(newStarCount, curStarCount, starColor, winStarParticle, true);
			}
			else if (newStarCount < curStarCount)
			{
				UpdateStars(curStarCount, newStarCount, starColor, loseStarParticle, false);
			}
		}
		yield return null;
	}

	IEnumerator AnimateIconSwap(string newLeagueIconPath, bool promote)
	{
		currentRankBadge.gameObject.SetActive(true);
		newRankBadge.gameObject.SetActive(false);

		var animationName = "rankUp";
		var newBadgeAnimationName = "newBadge";
		
		if (!promote)
		{
			animationName = "rankDown";
		}

		var rankAnimationDuration = 0f;
		var newBadgeAnimationDuration = 0f;
		
		// Without an AnimationHandler, both waits are zero and the badges swap right after the
		// cross-fades start.
		var handler = gameObject.GetComponent<AnimationHandler>();
		if (handler != null)
		{
			rankAnimationDuration = handler.GetAnimationDuration(animationName);
			newBadgeAnimationDuration = handler.GetAnimationDuration(newBadgeAnimationName);
		}
		
		// Hides all stars before the badge animations play.
		foreach(var star in stars)
		{
			star.alpha = 0;
		}
		
		currentRankUp.SetActive(promote);
		currentRankDown.SetActive(!promote);

		currentRankAnimator.CrossFade(animationName, 0);
		yield return new WaitForSeconds(rankAnimationDuration);
		
		currentRankBadge.gameObject.SetActive(false);
		newRankBadge.gameObject.SetActive(true);
		newRankUp.SetActive(promote);
		newRankDown.SetActive(!promote);
		
		newRankAnimator.CrossFade(newBadgeAnimationName, 0);
		yield return new WaitForSeconds(newBadgeAnimationDuration);
		
		yield return null;
	}
	
	void UpdateStars(int start, int end, Color color, GameObject prefab, bool win)
	{
		for(var i = start; i > end; i--)
		{
			var lightUpIndex = i-1;
			// Indices outside the stars array are skipped.
			if (lightUpIndex >= 0 && lightUpIndex < stars.Length)
			{
				var star = stars[lightUpIndex];
				PlayStarEffect(prefab, color, star, win);
			}
		}
	}
	
	
	void PlayStarEffect(GameObject prefab, Color newColor, UISprite star, bool win)
	{
		star.color = newColor;
		// Expects the star's first child to carry a UISprite, the ball that is shown on a win and
		// hidden on a loss.
		var ball = star.transform.GetChild(0).GetComponent<UISprite>();
		ball.color = newColor;
		// A new particle instance is placed under the star at the local origin and unit scale.
		GameObject particleObject = Instantiate(prefab) as GameObject;
		particleObject.transform.parent = star.transform;
		particleObject.transform.localScale = Vector3.one;
		particleObject.transform.localPosition = Vector3.zero;
		if (win)
		{
			var sprite = particleObject.transform.GetComponentInChildren<UISprite>();
			if (sprite != null)
			{
				sprite.color = newColor;
			}
			ball.enabled = true;
		}
		else
		{
			ball.enabled = false;
		}
		
		particleObject.SetActive(true);
	}
}
