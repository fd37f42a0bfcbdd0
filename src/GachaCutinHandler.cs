/*
 * Plays the gacha reveal for one or more characters. Setting the parameter starts the sigil intro
 * and the asset preload side by side. Each one calls ShowMeteor when it finishes, and only the
 * second to finish activates the meteor. The meteor's first particle collision hides the beacon
 * and starts the inherited reveal sequence, which this class extends with rarity-tiered
 * explosions, bursts, a white flash and a featured or normal background. Taps handled in the base
 * class step through the later characters, and ResetAnimation clears every rarity effect between
 * them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GachaCutinHandler : GetCharacterCutinHandler
{
	/// <summary>
	/// This is how long the revealed character is held before fading out: 1 s below legendary
	/// rarity, 1.5 s at legendary or above.
	/// </summary>
	const float characterRevealDelay = 1f;
	const float legendaryCharacterRevealDelay = 1.5f;

	[SerializeField]
	GameObject intro;
	[SerializeField]
	GameObject meteor;
	[SerializeField]
	GameObject beacon;
	[SerializeField]
	GameObject sigils;
	[SerializeField]
	ParticleCollisionTrigger particleCollider;
	[SerializeField]
	GameObject normalExplosion;
	[SerializeField]
	GameObject rareExplosion;
	[SerializeField]
	GameObject legendaryExplosion;
	[SerializeField]
	GameObject rareBurst;
	[SerializeField]
	GameObject legendaryBurst;
	[SerializeField]
	Animator whiteForeground;
	[SerializeField]
	GameObject revealCloud;
	[SerializeField]
	GameObject characterRevealRareParticle;
	[SerializeField]
	GameObject characterRevealLegendaryParticle;
	[SerializeField]
	GameObject normalBg;
	[SerializeField]
	GameObject featuredBg;

	/// <summary>
	/// These are set by the preload coroutine and the intro coroutine; ShowMeteor needs both of
	/// them.
	/// </summary>
	bool loadFinish;
	bool introFinish;
	/// <summary>
	/// This latches the first collision, so later particle hits can't start the reveal again.
	/// </summary>
	bool meteorCollided;

	void Awake ()
	{
		// Subscribed once in Awake; in this class the collision callback is what starts the first
		// reveal.
		particleCollider.onCollide += OnMeteorCollide;
	}

	protected override void OnParamSet ()
	{
		// This replaces the base OnParamSet without calling it, so the reveal waits for the meteor
		// instead of starting at once.
		getCharaParams = cutinParam;
		currentIndex = 0;

        StartCoroutine(StartSigilAnimation());

		StartCoroutine (LoadCharacters ());
	}

	private void OnMeteorCollide ()
	{
		if (!meteorCollided)
		{
			meteorCollided = true;
			beacon.SetActive (false);
			StartCoroutine (StartRevealSequence ());
		}
	}

	private IEnumerator LoadCharacters()
	{
		var paths = new List<string>();
		foreach (var character in getCharaParams)
		{
            // Full-size art for every character is preloaded before the meteor can appear.
            paths.Add(AssetPath.GetCharacterAssetPath(Const.CharacterAssetType.Full, character.Character.Id));
        }

		yield return StartCoroutine(AssetBundleManager.Instance.PreloadAssets(paths));

		loadFinish = true;
		ShowMeteor ();
	}

	private IEnumerator StartSigilAnimation ()
	{
		intro.SetActive (true);

		// A duration below 0 or above 5 s falls back to 1 s, and the intro then waits 0.8 s more.
		// For example, 2 s gives a 2.8 s wait and 7 s gives 1.8 s.
		float duration = animationHandler.GetAnimationDuration ("sigilSequence");
		// Used by Roulette stepup cutin
		if (duration < 0f || duration > 5f)
		{
			duration = 1f;
		}

		yield return new WaitForSeconds (duration + 0.8f);

		introFinish = true;
		ShowMeteor ();
	}

	private void ShowMeteor ()
	{
		if (introFinish && loadFinish)
		{
			meteor.SetActive (true);
		}
	}

	private void PlayExplosionByRarity (int rarity)
	{
		// All three are switched off first so that only the chosen tier shows. A rarity of 0 or
		// below leaves none on, which is how the callers clear them.
		legendaryExplosion.SetActive (false);
		rareExplosion.SetActive (false);
		normalExplosion.SetActive (false);

		GameObject obj = null;
		if (rarity >= (int)Const.CharacterRarity.LGND)
		{
			obj = legendaryExplosion;
		}
		else if (rarity >= (int)Const.CharacterRarity.EPIC)
		{
			obj = rareExplosion;
		}
		else if (rarity > 0)
		{
			obj = normalExplosion;
		}

		if (obj != null)
		{
			obj.SetActive (true);
		}
	}

	private void PlayBurstByRarity (int rarity)
	{
		// Legendary and above get the legendary burst. Ranks from NMN up to just below legendary
		// get the rare burst. Lower ranks, and 0, get neither.
		legendaryBurst.SetActive (rarity >= (int)Const.CharacterRarity.LGND);
		rareBurst.SetActive (rarity < (int)Const.CharacterRarity.LGND && rarity >= (int)Const.CharacterRarity.NMN);
	}

	private void PlayRevealParticle (int rarity)
	{
		// These use the same tiers as the bursts, applied to the reveal particles.
		characterRevealLegendaryParticle.SetActive (rarity >= (int)Const.CharacterRarity.LGND);
		characterRevealRareParticle.SetActive (rarity < (int)Const.CharacterRarity.LGND && rarity >= (int)Const.CharacterRarity.NMN);
	}

	protected override IEnumerator BeforeRevealInfo (CharacterStats charStats)
	{
		revealCloud.SetActive (true);
		PlayBurstByRarity (charStats.Rarity);

		// Waits a single frame before the base sequence shows the info panel.
		yield return 0;
	}

	protected override IEnumerator RevealCharacter (GetCharaParam param)
	{
		CharacterStats stats = param.Character;

		// This will only happen once, starting character reveal.
		sigils.SetActive (false);
		PlayExplosionByRarity (stats.Rarity);

		// The explosion plays alone for 0.3 s before the sound and the white flash. Each later
		// wait uses the named clip's length from the AnimationHandler.
		yield return new WaitForSeconds (0.3f);

		SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundEffect (SoundManager.SoundEffect.Ascension);

		whiteForeground.CrossFade ("show", 0);
		PlayRevealParticle (stats.Rarity);
		yield return new WaitForSeconds (animationHandler.GetAnimationDuration ("WhiteTransitionAnim"));

		// The character is only set after the white transition clip's length has elapsed.
		characterProxy.CharacterId = stats.Id;
		characterAnimator.CrossFade ("fadeIn", 0);

		yield return new WaitForSeconds (animationHandler.GetAnimationDuration ("characterFadeIn"));

		// IsFeatured picks which background is on, once the fade-in clip's length has passed.
		normalBg.SetActive (!param.IsFeatured);
		featuredBg.SetActive (param.IsFeatured);

		var delay = stats.Rarity < (int)Const.CharacterRarity.LGND ? characterRevealDelay : legendaryCharacterRevealDelay;
		yield return new WaitForSeconds (delay);

		characterAnimator.CrossFade ("fadeOut", 0);
		characterProxy.EnableParticles (true, true);

		yield return new WaitForSeconds (animationHandler.GetAnimationDuration ("characterFadeOut"));

		whiteForeground.CrossFade ("default", 0);
		// Passing 0 turns off every explosion and reveal particle before the character settles
		// into its "on" state.
		PlayExplosionByRarity (0);
		PlayRevealParticle (0);

		characterAnimator.CrossFade ("on", 0);
	}

	protected override void ResetAnimation ()
	{
		// Adds clearing of the rarity effects, the white layer and the cloud to the base reset, so
		// the next character's reveal starts with none of them showing.
		base.ResetAnimation ();
		PlayExplosionByRarity (0);
		PlayBurstByRarity (0);
		PlayRevealParticle (0);
		whiteForeground.CrossFade ("default", 0);
		revealCloud.SetActive (false);
	}
}
