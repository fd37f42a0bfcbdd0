/*
 * Fills and animates the info panel shown after a character is obtained. Name, subtitle and rarity
 * are set first. A branch picked by the acquisition type then sets the main label text, the label
 * animations, the ascension particles and, for gold or soul, a thumbnail. HideInfo undoes all of
 * this so the panel can be reused for the next reveal.
 */
using UnityEngine;
using System.Collections;
using BridaFen.Supernova.Client;
using ThriftMasterData;

public class NewCharacterInfoRevealHandler : MonoBehaviour
{
	public UILabel characterName;
	public UILabel characterSubtitle;
	public CharacterRarityContainer rarityContainer;

	public UILabel mainLabel;
	public UILabel secondaryLabel;
	
	public Animator mainLabelAnimator;
	public Animator secondaryLabelAnimator;

	public BBItemThumbnail thumbnail;
	public UILabel itemQuantityLabel;
    
	public Animator thumbnailAnimator;

	public GameObject ascensionParticles;

	public IEnumerator RevealInfo(CharacterStats stats, GetCharaParam param)
	{	
		characterName.text = stats.Name;
		characterSubtitle.text = stats.SecondaryTitle;
		rarityContainer.SetRarity(stats.Rarity, canEvolve: stats.EvolvesInto > 0);

		// Both sides are upper-cased, so the type matches the enum names without regard to case. A
		// type that matches no branch sets only name, subtitle and rarity.
		string addType = param.Type.ToUpper();

		if (addType == Const.GetCharacterType.Add.ToString().ToUpper()) 
		{
			ShowAscensionParticles(false);
			mainLabel.text = Localization.instance.Get("ui_new");
			mainLabelAnimator.CrossFade("revealCenter", 0.0f);
			secondaryLabelAnimator.gameObject.SetActive(false);
		}
		else if (addType == Const.GetCharacterType.Ascension.ToString().ToUpper()) 
		{
			ShowAscensionParticles(true);

			// For example, with MaxAsc 5, an ascension of 6 shows ui_asc_up, while 5 shows
			// ui_max_lvl_up.
			if (stats.Ascension > stats.Character.MaxAsc)
			{
				mainLabel.text = Localization.instance.Get("ui_asc_up");
			}
			else
			{
				mainLabel.text = Localization.instance.Get("ui_max_lvl_up");
			}

			mainLabelAnimator.CrossFade("revealCenter", 0.0f);
			secondaryLabelAnimator.gameObject.SetActive(false);

			// Reaching this branch records the character_ascended tutorial condition.
			TutorialController.Instance.AddCondition("character_ascended");
		}
		else if (addType == Const.GetCharacterType.Gold.ToString().ToUpper()) 
		{
			ShowAscensionParticles(false);
			
			mainLabel.text = Localization.instance.Get("ui_got_items");
			mainLabelAnimator.CrossFade("revealMain", 0.0f);

			secondaryLabelAnimator.gameObject.SetActive(true);
			secondaryLabelAnimator.CrossFade("revealSecondary", 0.0f);
			
			thumbnailAnimator.CrossFade("moveIn", 0.0f);

			// One frame passes after the move-in animation starts, and only then is the thumbnail
			// activated and loaded.
			yield return 0;

			thumbnail.gameObject.SetActive(true);
			// Gold always loads item id 1 as its thumbnail and shows param.Value as a quantity,
			// for example "x 250". Souls use param.Value as the thumbnail id and set no quantity.
			thumbnail.LoadThumbnail(Const.ProductType.Item, 1);

			itemQuantityLabel.text = string.Format("x {0}", param.Value);
		}
		else if (addType == Const.GetCharacterType.Soul.ToString().ToUpper() || addType == Const.GetCharacterType.Soul_Inbox.ToString().ToUpper())
		{
			ShowAscensionParticles(false);
			
			mainLabel.text = Localization.instance.Get("ui_got_soul");
			mainLabelAnimator.CrossFade("revealMain", 0.0f);

			secondaryLabelAnimator.gameObject.SetActive(true);
			secondaryLabelAnimator.CrossFade("revealSecondary", 0.0f);
			
			thumbnailAnimator.CrossFade("moveIn", 0.0f);

			yield return 0;

			thumbnail.gameObject.SetActive(true);
			thumbnail.LoadThumbnail(Const.ProductType.Soul, param.Value);
		}

		yield return 0;
	}

	/// <summary>
	/// Resets everything a reveal may have changed. It stops the particles, deactivates the panel,
	/// destroys the loaded thumbnail children, clears the quantity and returns the thumbnail
	/// animator to its default state.
	/// </summary>
	public void HideInfo()
	{
		ShowAscensionParticles(false);

		gameObject.SetActive(false);

		thumbnail.transform.DestroyChildren();
		thumbnail.gameObject.SetActive(false);
		itemQuantityLabel.text = string.Empty;
		
		thumbnailAnimator.CrossFade("default", 0.0f);
	}

	private void ShowAscensionParticles(bool show)
	{
		if (ascensionParticles != null)
		{
			var particles = ascensionParticles.GetComponentsInChildren<ParticleSystem>();

			foreach (var particle in particles)
			{
				// Hiding stops each system and also clears the particles it has already emitted,
				// so nothing stays on screen. If no particle root is assigned, the method does
				// nothing.
				particle.enableEmission = show;

				if (!show)
				{
					particle.Stop();
					particle.Clear();
				}
				else
				{
					particle.Play();
				}
			}
		}
	}
}
