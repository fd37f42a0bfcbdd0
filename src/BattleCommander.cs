/*
 * Drives one commander's battle panel: the HP bar and text, portrait, affinity icon, skill counter
 * and buff icons, all updated from a BattleCharacter. Several methods are coroutines so the battle
 * flow can wait on HP tweens, cast particles and the death tween. Start caches the particle
 * anchor, the portrait scale and the portrait material's spin speeds, and later calls restore
 * these. Skill-ready state is announced through OnShowSkillReady and OnHideSkillReady and shown by
 * a prefab instance placed under the skill counter.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class BattleCommander : MonoBehaviour {
	public BBProgressBar hpBar;
	public HpText hpText;
	public TextureReplaceProxy portrait;
	public AffinityIcon affinityIcon;
	public SkillCounter skillCounter;
	public BuffIcons buffIcons;

	private GameObject particleNode;
	private GameObject chargeParticle;
	private GameObject skillReadyAnimation;
	private Vector3 origPortraitScale;
	private float origScaleSpeed;
	private float origRotationSpeed;

	public event Action OnShowSkillReady;
	public event Action OnHideSkillReady;

	// Use this for initialization
	void Start () {
		// Start must run before StartParticle, SetSpinningBackgroundActive or ResetUI, because
		// they rely on the values cached here.
		particleNode = transform.Find("particle").gameObject;
		origPortraitScale = portrait.transform.localScale;
		// renderer.material gives this renderer its own material instance, so shader values read
		// or set through it affect only this portrait.
		Material mat = portrait.gameObject.renderer.material;
		origScaleSpeed = mat.GetFloat("_scaleSpeed");
		origRotationSpeed = mat.GetFloat("_rotationSpeed");
	}

	/// <summary>
	/// Get or Set Blend alpha.
	/// </summary>
	public float Alpha {
		get {
			// Without a portrait, the getter reports full opacity, 1.0.
			if (portrait != null) {
				return portrait.gameObject.renderer.material.GetFloat("_Alpha");
			}

			return 1.0f;
		}

		set {
			if (portrait != null) {
				GameObject obj = portrait.gameObject;
				obj.renderer.material.SetFloat("_Alpha", value);

				// Each child of the portrait gets the same value as its _Color alpha, so overlays
				// fade together with the portrait.
				for (int i = 0; i < obj.transform.childCount; ++i) {
					Material childMat = obj.transform.GetChild(i).gameObject.renderer.material;
					Color color = childMat.GetColor("_Color");
					color.a = value;
					childMat.SetColor("_Color", color);
				}
			}
		}
	}

	public void UpdateUI(BattleCharacter character, bool showSkillReady = false) {
		// The cooldown coroutine does all its work before its first yield, so the counter and
		// skill-ready state are set before this call returns.
		StartCoroutine(UpdateSkillCooldown(character, showSkillReady));

		affinityIcon.SetAffinityIcon(character.affinity);
		SetHP (character);
		portrait.ChangeAsset(GetPortraitPath(character.characterId));
		buffIcons.UpdateBuffs(character.battleBuffs);
	}

	public void SetHP(BattleCharacter character) {
		hpBar.SetValue (character.GetHpPercentage ());
		hpText.SetHP (character.HPCurrent);
	}

	public IEnumerator UpdateHP(BattleCharacter character) {
		// A dead commander's skill counter is blanked before the HP tween starts.
		if (character.HPCurrent <= 0) {
			skillCounter.SetText(string.Empty);
		}

		float duration = 0.3f;
		// The bar tween runs alongside the text tween and only the text tween is awaited; both
		// last 0.3 s.
		StartCoroutine ( hpBar.UpdateValue (character.GetHpPercentage (), duration) );
		yield return StartCoroutine ( hpText.UpdateHP (character.HPCurrent, duration) );
		yield return null;
	}

	public IEnumerator UpdateSkillCooldown(BattleCharacter character, bool showReadyAnimation = false) {
		if (character.IsDead) {
			yield break;
		}

		skillCounter.SetSkillCooldown(character);

		// The ready animation plays only when the cooldown is exactly 0 and the caller asks for
		// it. In every other case HideSkillReady runs, which also fires OnHideSkillReady.
		if (character.SkillCooldown == 0 && showReadyAnimation) {
			ShowSkillReady();
		} else {
			HideSkillReady();
		}
		yield return null;
	}

	public IEnumerator UpdateBuffIcons(BattleCharacter character) {
		buffIcons.UpdateBuffs(character.battleBuffs);
		yield return null;
	}

	public void PlayChargeParticle() {
		// The instance is kept so that StopChargeParticle can destroy it.
		chargeParticle = StartParticle("Battle/Energy/energy_charge");
	}

	/// <summary>
	/// Plays the release effect, then after 0.6 s removes the charge effect that PlayChargeParticle
	/// started.
	/// </summary>
	public IEnumerator PlayCastParticle() {
		StartParticle("Battle/Energy/energy_release");
		yield return new WaitForSeconds(0.6f);
		StopChargeParticle();
	}

	public void StopChargeParticle() {
		if (chargeParticle != null) {
			Destroy(chargeParticle);
			chargeParticle = null;
		}
	}

	public GameObject GetParticleNode() {
		return particleNode;
	}

	GameObject StartParticle(string path) {
		GameObject particlePre = Resources.Load (path) as GameObject;
		GameObject particle = (GameObject)Instantiate(particlePre);
		particle.transform.parent = particleNode.transform;
		Vector3 localPos = Vector3.zero;
		Vector3 localScale = Vector3.one;
		// An AnimationHandler on the prefab supplies the local offset and scale. Without one, the
		// effect sits at the anchor's origin at unit scale.
		AnimationHandler handler = particle.GetComponent<AnimationHandler>();
		if (handler != null) {
			localPos = handler.position;
			localScale = handler.scale;
		}
		particle.transform.localPosition = localPos;
		particle.transform.localScale = localScale;
		particle.SetActive(true);
		return particle;
	}

	string GetPortraitPath(int characterId) {
		// For example, characterId 42 gives Assets/AssetBundles/Characters/42/face_ab.png.
		string path = string.Format("Assets/AssetBundles/Characters/{0}/face_ab.png", characterId);
		return path;
	}

	public void SetPortraitGrayLevel(float value) {
		portrait.gameObject.renderer.material.SetFloat("_GrayScale", value);
	}

	public void SetSpinningBackgroundActive(bool active) {
		Material mat = portrait.gameObject.renderer.material;
		// Enabling restores the speeds cached in Start; disabling sets both to zero, which freezes
		// the background.
		if (active) {
			mat.SetFloat("_scaleSpeed", origScaleSpeed);
			mat.SetFloat("_rotationSpeed", origRotationSpeed);
		} else {
			mat.SetFloat("_scaleSpeed", 0.0f);
			mat.SetFloat("_rotationSpeed", 0.0f);
		}
	}

	public GameObject GetAffinityIcon() {
		return affinityIcon.gameObject;
	}

	public void ShowSkillReady() {
		if (OnShowSkillReady != null) {
			OnShowSkillReady();
		}

		// The event fires even when the prefab fails to load; only the visual instance depends on
		// the prefab.
		GameObject skillReadyPrefab = Resources.Load("Battle/Energy/skill_ready") as GameObject;
		if (skillReadyPrefab != null) {
			// Each call replaces any earlier instance with a new one, and
			// HideSkillReady destroys the current one.
			if (skillReadyAnimation != null) {
				Destroy(skillReadyAnimation);
			}
			skillReadyAnimation = Instantiate(skillReadyPrefab) as GameObject;
			skillReadyAnimation.transform.parent = skillCounter.transform;
			skillReadyAnimation.transform.localScale = Vector3.one;
			skillReadyAnimation.transform.localPosition = Vector3.zero;
			skillReadyAnimation.SetActive(true);
		}
	}

	public void HideSkillReady() {
		if (OnHideSkillReady != null) {
			OnHideSkillReady();
		}

		if (skillReadyAnimation != null) {
			Destroy(skillReadyAnimation);
			skillReadyAnimation = null;
		}
	}

	/// <summary>
	/// The portrait itself is not toggled here, so it stays visible while the HP, buff and affinity
	/// widgets are hidden.
	/// </summary>
	void SetUIEnable(bool enabled) {
		hpText.gameObject.SetActive(enabled);
		hpBar.gameObject.SetActive(enabled);
		buffIcons.gameObject.SetActive(enabled);
		affinityIcon.gameObject.SetActive(enabled);
	}

	public void ResetUI() {
		SetUIEnable(true);
		// Undoes the scale change made by the death tween in PlayDeadAnimation.
		portrait.transform.localScale = origPortraitScale;
	}

	public IEnumerator PlayDeadAnimation() {
		SetUIEnable(false);

		Holoville.HOTween.TweenParms parms = new Holoville.HOTween.TweenParms();
		// Width goes to 0 while height doubles (an original y of 1 becomes 2), squashing the
		// portrait sideways over 0.2 s with an ease-out curve.
		Vector3 newScale = new Vector3(0.0f, origPortraitScale.y*2.0f, 1.0f);
		parms.Prop("localScale", newScale);
		parms.Ease(Holoville.HOTween.EaseType.EaseOutCirc);

		yield return StartCoroutine(Holoville.HOTween.HOTween.To(portrait.transform, 0.2f, parms).WaitForCompletion());
	}
}
