/*
 * Drives a character reveal. RevealCharacter shows the character model, with optional effects,
 * after a delay. RevealInfo fills in the name, the rarity and a banner chosen by how the character
 * was obtained, and the Hide methods reset each part.
 */
using UnityEngine;
using System.Collections;

namespace EventCutinScene {
	public class CharacterRevealHandler : MonoBehaviour {
		public GameObject effects;
		public bool showEffects;

		public GameObject infos;
		public Animator characterCameraAnimator;
		public UILabel characterName;
		public CharacterRarityContainer rarityContainer;
		public UILabel mainLabel;
		public UILabel secondaryLabel;
		public Animator mainLabelAnimator;
		public Animator secondaryLabelAnimator;
		public CharacterProxy characterProxy;
		public BBItemThumbnail thumbnail;
		public GameObject ascensionParticles;

		void Start(){
		}

		/// <summary>
		/// Effects appear at once, and only when they exist and showEffects is set; the camera
		/// animator switches to "show" after the delay.
		/// </summary>
		public IEnumerator RevealCharacter(float delay, int charId){
			characterProxy.CharacterId = charId;
			if(effects != null && showEffects){
				effects.SetActive(true);
			}
			yield return new WaitForSeconds(delay);
			characterCameraAnimator.CrossFade("show", 0f);
		}

		public void HideCharacter(){
			characterCameraAnimator.CrossFade("default", 0f);
			if(effects != null){
				effects.SetActive(false);
			}
		}

		/// <summary>
		/// Both param.Type and the enum names are upper-cased, so the match ignores case. Add and
		/// Ascension show only a centered label. Gold and Soul (including Soul_Inbox) also show a
		/// secondary label and a thumbnail; the Soul thumbnail uses param.Value. Any other type
		/// leaves the labels as they were.
		/// </summary>
		public IEnumerator RevealInfo(CharacterStats stats, GetCharaParam param){
			infos.SetActive(true);
			characterName.text = stats.Name;
			rarityContainer.SetRarity(stats.Rarity, stats.EvolvesInto > 0);
			string addType = param.Type.ToUpper();
			if(addType == Const.GetCharacterType.Add.ToString().ToUpper()){
				ascensionParticles.SetActive(false);
				mainLabel.text = "NEW";
				mainLabelAnimator.CrossFade("revealCenter", 0f);
				secondaryLabelAnimator.gameObject.SetActive(false);
				thumbnail.gameObject.SetActive(false);
			} else if(addType == Const.GetCharacterType.Ascension.ToString().ToUpper() ){
				ascensionParticles.SetActive(true);
				mainLabel.text = "Max Lv Up!";
				mainLabelAnimator.CrossFade("revealCenter", 0f);
				secondaryLabelAnimator.gameObject.SetActive(false);
				thumbnail.gameObject.SetActive(false);
			} else if(addType == Const.GetCharacterType.Gold.ToString().ToUpper()){
				ascensionParticles.SetActive(false);
				mainLabel.text = "You have got items!";
				mainLabelAnimator.CrossFade("revealMain", 0f);
				secondaryLabelAnimator.gameObject.SetActive(true);
				secondaryLabelAnimator.CrossFade("revealSecondary", 0f);
				thumbnail.gameObject.SetActive(true);
				thumbnail.LoadThumbnail(Const.ProductType.Item, 1);
			} else if(addType == Const.GetCharacterType.Soul.ToString().ToUpper() || addType == Const.GetCharacterType.Soul_Inbox.ToString().ToUpper()){
				ascensionParticles.SetActive(false);
				mainLabel.text = "You have got a soul!";
				mainLabelAnimator.CrossFade("revealMain", 0f);
				secondaryLabelAnimator.gameObject.SetActive(true);
				secondaryLabelAnimator.CrossFade("revealSecondary", 0f);
				thumbnail.gameObject.SetActive(true);
				thumbnail.LoadThumbnail(Const.ProductType.Soul, param.Value);
			}
			// Yields one frame, so callers can await this as a coroutine.
			yield return 0;
		}

		public void HideInfo(){
			infos.SetActive(false);
		}
	}
}
