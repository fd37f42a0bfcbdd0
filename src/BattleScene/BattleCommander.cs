/*
 * Drives one commander's battle panel, refreshing the portrait, HP bar and text, affinity icon,
 * skill counter and buff icons from a BattleCharacter. HP can be set at once or animated over 0.3
 * seconds. The portrait can be grayed out, or squashed by a death tween that hides the rest of the
 * UI until ResetUI restores it. Particles load from Resources under the "particle" child found in
 * Start, so StartParticle needs Start to have run.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

namespace BattleScene {
	public class BattleCommander : MonoBehaviour
	{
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

		// Use this for initialization
		void Start()
		{
			particleNode = transform.Find("particle").gameObject;
			// Saved so ResetUI can undo the scale change made by PlayDeadAnimation.
			origPortraitScale = portrait.transform.localScale;
		}

		public float Alpha {
			get {
				if (portrait != null) {
					// Uses the "_Alpha" float of the portrait's material; without a portrait the
					// getter reports 1 and the setter does nothing.
					return portrait.gameObject.renderer.material.GetFloat("_Alpha");
				}
				return 1.0f;
			} set {
				if (portrait != null) {
					portrait.gameObject.renderer.material.SetFloat("_Alpha", value);
				}
			}
		}

		public void UpdateUI(BattleCharacter character, bool showSkillReady = false) {
			// StartCoroutine runs UpdateSkillCooldown up to its first yield at once, so the
			// cooldown is shown before the updates below.
			StartCoroutine(UpdateSkillCooldown(character, showSkillReady));
			affinityIcon.SetAffinityIcon(character.affinity);
			SetHP(character);
			portrait.ChangeAsset(GetPortraitPath(character.characterId));

			buffIcons.UpdateBuffs(character.battleBuffs);
		}
		
		/// <summary>
		/// Sets the HP directly to some percentage.
		/// </summary>
		/// <param name='character'>
		/// Character.
		/// </param>
		public void SetHP(BattleCharacter character)
		{
			hpBar.SetValue(character.GetHpPercentage());
			hpText.SetHP(character.HPCurrent);
		}
		
		/// <summary>
		/// Updates the HP to some percentage over time.
		/// </summary>
		/// <returns>
		/// The HP.
		/// </returns>
		/// <param name='character'>
		/// Character.
		/// </param>
		public IEnumerator UpdateHP(BattleCharacter character)
		{
			// A dead commander's counter is blanked here because UpdateSkillCooldown skips dead
			// characters.
			if (character.HPCurrent <= 0) {
				skillCounter.SetText(string.Empty);
			}
			float duration = 0.3f;
			// The bar animates in parallel and only the text is awaited; both use the same
			// duration, so they end together.
			StartCoroutine(hpBar.UpdateValue(character.GetHpPercentage(), duration));
			yield return StartCoroutine(hpText.UpdateHP(character.HPCurrent, duration));

			yield return null;
		}

		public IEnumerator UpdateSkillCooldown(BattleCharacter character, bool showReadyAnimation = false) {
			if (character.IsDead())
			{
				yield break;
			}
			skillCounter.SetSkillCooldown(character);
			if (character.SkillCooldown == 0 && showReadyAnimation)
			{
				ShowSkillReady();
			}
			else
			{
				HideSkillReady();
			}
			yield return null;
		}

		public IEnumerator UpdateBuffIcons(BattleCharacter character) {
			buffIcons.UpdateBuffs(character.battleBuffs);
			yield return null;
		}

		public void PlayChargeParticle()
		{
			chargeParticle = StartParticle("Battle/Energy/energy_charge");
		}

		public IEnumerator PlayCastParticle()
		{
			StartParticle("Battle/Energy/energy_release");
			// The release effect plays for 0.6 seconds before the stored charge effect is
			// destroyed; the release instance itself is not tracked here.
			yield return new WaitForSeconds(0.6f);

			StopChargeParticle();
		}
		
		public void StopChargeParticle()
		{
			if (chargeParticle != null)
			{
				GameObject.Destroy(chargeParticle);
				chargeParticle = null;
			}
		}

		public GameObject GetParticleNode()
		{
			return particleNode;
		}
		
		/// <summary>
		/// Starts the particle.
		/// </summary>
		/// <returns>
		/// The new particle instance.
		/// </returns>
		/// <param name='path'>
		/// Path.
		/// </param>
		GameObject StartParticle(string path)
		{
			GameObject prefab = Resources.Load(path) as GameObject;
			GameObject instance = Instantiate(prefab) as GameObject;
			instance.transform.parent = particleNode.transform;
			
			Vector3 position = Vector3.zero;
			Vector3 scale = Vector3.one;
			// Prefabs with an AnimationHandler supply their own local position and scale; others
			// sit at the node's origin at unit scale.
			AnimationHandler animHandler = instance.GetComponent<AnimationHandler>();
			if (animHandler != null)
			{
				position = animHandler.position;
				scale = animHandler.scale;
			}
			
			instance.transform.localPosition = position;
			instance.transform.localScale = scale;
			instance.SetActive(true);
			
			return instance;
		}

		private string GetPortraitPath(int characterId)
		{
			string path = string.Format("Assets/AssetBundles/Characters/{0}/face_ab.png", characterId);
			return path;
		}

		public void SetPortraitGrayLevel(float gray) {
			// Inverts gray into the shader's _Fade value: gray 0.25 gives fade 0.75, and gray 1.5
			// clamps to 0.
			float fade = Mathf.Clamp(1.0f - gray, 0.0f, 1.0f);
			portrait.gameObject.renderer.material.SetFloat("_Fade", fade);
		}

		public IEnumerator GrayOut(float start, float end, float duration) {
			var timeElapsed = 0.0f;
			while (timeElapsed < duration) {
				timeElapsed += Time.deltaTime;
				// Example: start 0, end 1, duration 0.5 and a 0.1 s frame give 0.2 after the first
				// frame. Mathf.Lerp clamps the ratio, so the last frame lands on end, and a
				// duration of 0 or less sets nothing.
				var fade = Mathf.Lerp(start, end, timeElapsed / duration);
				SetPortraitGrayLevel(fade);
				yield return null;
			}

			yield break;
		}

		public GameObject GetAffinityIcon() {
			return affinityIcon.gameObject;
		}

		public void ShowSkillReady() {
			// Removing the old instance first keeps at most one ready effect alive; if the prefab
			// fails to load, none is shown.
			HideSkillReady();
			var prefab = Resources.Load("Battle/Energy/skill_ready") as GameObject;
			if (prefab != null) {
				skillReadyAnimation = Instantiate(prefab) as GameObject;
				skillReadyAnimation.transform.parent = this.skillCounter.transform;
				skillReadyAnimation.transform.localScale = Vector3.one;
				skillReadyAnimation.transform.localPosition = Vector3.zero;
				skillReadyAnimation.SetActive(true);
			}
		}

		public void HideSkillReady() {
			if (skillReadyAnimation != null) {
				GameObject.Destroy(skillReadyAnimation);
				skillReadyAnimation = null;
			}
		}

		private void SetUIEnable(bool enabled)
		{
			this.hpText.gameObject.SetActive(enabled);
			this.hpBar.gameObject.SetActive(enabled);
			this.buffIcons.gameObject.SetActive(enabled);
			this.affinityIcon.gameObject.SetActive(enabled);
		}

		public void ResetUI()
		{
			SetUIEnable(true);
			this.portrait.transform.localScale = origPortraitScale;
		}

		public IEnumerator PlayDeadAnimation()
		{
			SetUIEnable(false);
			TweenParms parms = new TweenParms();
			// Scales the portrait to zero width and double height, eased out over 0.2 seconds,
			// before the caller continues.
			Vector3 newScale = new Vector3(0f, origPortraitScale.y * 2, 1f);
			parms.Prop("localScale", newScale);
			parms.Ease(EaseType.EaseOutCirc);
			Tweener tween = HOTween.To(this.portrait.transform, 0.2f, parms);
			
			yield return StartCoroutine(tween.WaitForCompletion());
		}
	}
}
