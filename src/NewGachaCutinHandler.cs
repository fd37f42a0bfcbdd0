/*
 * Plays the gacha summon cutin. StartAnimationSequence runs the sigil intro and the loading of
 * every summoned character's full asset side by side. Each of them sets its flag and calls
 * ShowMeteor, which activates the meteor only once both have finished. When the meteor's particles
 * collide, the beacon is hidden and the inherited StartRevealSequence begins. The overrides here
 * pick burst and explosion effects by rarity, fade the character in behind a white flash, and put
 * every effect back in ResetAnimation.
 */
using BridaFen.EZBundles;

using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NewGachaCutinHandler : NewCharacterCutinHandler {

	public GameObject intro;
	public GameObject meteor;
	public GameObject beacon;
	public ParticleCollisionTrigger collider;
	public GameObject normalAnimation;
	public GameObject rareAnimation;
	public GameObject legendaryAnimation;
	public GameObject rareBurst;
	public GameObject legendaryBurst;
	public Animator whiteForeground;
	public GameObject revealCloud;
	public ParticleSystem characterRevealParticle;
	public AnimationHandler animationHandler;
	public Animator characterAnimator;

	bool loadFinish;
	bool introFinish;

	void Start() {
		collider.onCollide += OnMeteorCollide;
	}

	public override IEnumerator StartAnimationSequence() {
		StartCoroutine(StartSigilAnimation());
		StartCoroutine(LoadCharacters());
		// Returns after one frame while both started coroutines keep running on their own.
		yield return 0;
	}

	void OnMeteorCollide() {
		beacon.SetActive(false);
		StartCoroutine(StartRevealSequence());
	}

	IEnumerator LoadCharacters() {
		var paths = new List<string>();
		foreach (GetCharaParam character in getCharaParams) {
			paths.Add(AssetPath.GetCharacterAssetPath(Const.CharacterAssetType.Full, character.Character.Id));
		}
		yield return StartCoroutine(EZBundleManager.Instance.LoadToCache(paths));
		loadFinish = true;
		ShowMeteor();
	}

	IEnumerator StartSigilAnimation() {
		intro.SetActive(true);
		// Waits the length of the sigil animation plus 0.8 seconds before counting the intro as
		// done.
		yield return new WaitForSeconds(animationHandler.GetAnimationDuration("sigilSequence") + 0.8f);
		introFinish = true;
		ShowMeteor();
	}

	/// <summary>
	/// Both loaders call this, and whichever finishes second activates the meteor.
	/// </summary>
	void ShowMeteor() {
		if (introFinish && loadFinish) {
			meteor.SetActive(true);
		}
	}

	/// <summary>
	/// All three explosions are turned off first, so at most one is active. Rarity 5 and up picks
	/// legendary, 3 to 4 picks rare, 1 to 2 picks normal, and 0 or below picks none, which is how
	/// callers clear the effect. Every sound handler under the chosen explosion plays.
	/// </summary>
	void PlayExplosionByRarity(int rarity ) {
		legendaryAnimation.SetActive(false);
		rareAnimation.SetActive(false);
		normalAnimation.SetActive(false);

		GameObject animationToPlay=null;
		if (rarity >= 5) {
			animationToPlay = legendaryAnimation;
		} else if (rarity >= 3) {
			animationToPlay = rareAnimation;
		} else if (rarity > 0) {
			animationToPlay = normalAnimation;
		}

		if (animationToPlay != null) {
			animationToPlay.SetActive(true);
			foreach (Core.SoundEffectHandler sho in animationToPlay.GetComponentsInChildren<Core.SoundEffectHandler>()) {
				sho.PlaySE();
			}
		}
	}

	/// <summary>
	/// Rarity 5 and up shows the legendary burst, 3 to 4 shows the rare one, and anything lower
	/// shows neither.
	/// </summary>
	void PlayBurstByRarity ( int rarity ) {
		legendaryBurst.SetActive(rarity>=5);
		rareBurst.SetActive(rarity < 5 && rarity >= 3);
	}

	protected override IEnumerator BeforeRevealInfo (CharacterStats charStats) {
		revealCloud.SetActive(true);
		PlayBurstByRarity(charStats.Rarity);
		yield return 0;
	}

	/// <summary>
	/// Each step waits for its animation's length. The order is: explosion, white flash, character
	/// set while the screen is white, fade in, reveal particles for their duration, and scale up.
	/// Then the flash and explosion are cleared and the character is shown.
	/// </summary>
	protected override IEnumerator RevealCharacter (CharacterStats stats) {
		PlayExplosionByRarity(stats.Rarity);
		yield return new WaitForSeconds(0.3f);

		SoundManager.Instance.PlaySoundEffect(SoundManager.SoundEffect.Ascension);
		whiteForeground.CrossFade("show", 0);
		yield return new WaitForSeconds(animationHandler.GetAnimationDuration("whiteForeground"));

		characterProxy.CharacterId = stats.Id;

		characterCameraAnimator.CrossFade("on", 0);
		characterAnimator.CrossFade("fadeIn", 0);
		yield return new WaitForSeconds(animationHandler.GetAnimationDuration("characterFadeIn"));
		characterRevealParticle.gameObject.SetActive(true);
		yield return new WaitForSeconds(characterRevealParticle.duration);
		characterRevealParticle.gameObject.SetActive(false);
		characterCameraAnimator.CrossFade("scaleUp", 0);
		yield return new WaitForSeconds(animationHandler.GetAnimationDuration("characterScaleUp"));

		whiteForeground.CrossFade("default", 0);
		PlayExplosionByRarity(0);
		characterAnimator.CrossFade("characterOn", 0);
		characterCameraAnimator.CrossFade("show", 0);
		yield return new WaitForSeconds(animationHandler.GetAnimationDuration("characterScaleDown"));
	}

	/// <summary>
	/// The base reset runs first, then every effect here returns to its hidden or default state
	/// before the next reveal.
	/// </summary>
	protected override void ResetAnimation () {
		base.ResetAnimation();
		PlayExplosionByRarity(0);
		PlayBurstByRarity(0);
		characterAnimator.CrossFade("default", 0);
		whiteForeground.CrossFade("default", 0);
		characterInfoHandler.gameObject.SetActive(false);
		revealCloud.SetActive(false);
		characterRevealParticle.gameObject.SetActive(false);
	}

}
