/*
 * Fills in and animates the panel shown when a character or item is obtained. RevealInfo sets up
 * the character details, then picks one reveal from the parameter's type string: a new or inbox
 * character label, a gold or soul thumbnail loaded a frame later, or an ascension message with
 * particles. It also toggles featured content. HideInfo resets these pieces and deactivates the
 * panel so it can be revealed again.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CharacterInfoReveal : MonoBehaviour {
	[SerializeField]
	private CharacterInfoInitializer characterInfo;

	[SerializeField]
	private Text mainLabel;

	[SerializeField]
	private Animator mainLabelAnimator;

	[SerializeField]
	private ItemThumbnail thumbnail;

	[SerializeField]
	private Text itemQuantityLabel;

	[SerializeField]
	private Animator thumbnailAnimator;

	[SerializeField]
	private GameObject ascensionParticles;

	[SerializeField]
	private GameObject featuredContent;

	[SerializeField]
	private Text featuredLabel;

	[SerializeField]
	private EquipmentBgComponent _equipmentBgComponent;

	public void RevealInfo(GetCharaParam param)
	{
		CharacterStats stats = param.Character;
		characterInfo.InitInfo(stats);
		// The type is upper-cased before being passed to each check; a type that no check accepts
		// leaves the main label and thumbnail untouched.
		string compareType = param.Type.ToUpper();
		if (Const.GetCharacterTypeMethods.IsStringNewGetCharacterType(compareType))
		{
			RevealNewCharacter(param, false);
		}
		else if (Const.GetCharacterTypeMethods.IsStringInboxGetCharacterType(compareType))
		{
			RevealNewCharacter(param, true);
		}
		else if (Const.GetCharacterTypeMethods.IsStringGoldGetCharacterType(compareType))
		{
			StartCoroutine(RevealGetItem(param, false));
		}
		else if (Const.GetCharacterTypeMethods.IsStringSoulGetCharacterType(compareType))
		{
			StartCoroutine(RevealGetItem(param, true));
		}
		else if (Const.GetCharacterTypeMethods.IsStringAscensionGetCharacterType(compareType) || Const.GetCharacterTypeMethods.IsStringAscensionStorageGetCharacterType(compareType))
		{
			RevealAscUp(stats);
		}
		if (featuredContent != null && featuredLabel != null)
		{
			featuredContent.SetActive(param.IsFeatured);
			// A null or empty featured text keeps whatever the label already shows.
			if (!string.IsNullOrEmpty(param.FeaturedText))
			{
				featuredLabel.text = param.FeaturedText;
			}
		}
	}

	public void HideInfo()
	{
		ShowAscensionParticles(false);
		// Deactivating the panel also stops a RevealGetItem coroutine still waiting for the end of
		// the frame, so no thumbnail is loaded after hiding.
		gameObject.SetActive(false);
		_equipmentBgComponent.Clear();
		thumbnail.transform.DestroyChildren();
		thumbnail.gameObject.SetActive(false);
		itemQuantityLabel.text = string.Empty;
		mainLabel.text = string.Empty;
		thumbnailAnimator.CrossFade("default", 0);
		mainLabelAnimator.CrossFade("default", 0);
	}

	private void RevealNewCharacter(GetCharaParam param, bool isInbox)
	{
        string newText = BBLocalization.Get("ui_new");
		if (isInbox)
		{
            // The inbox format gets param.Value as its first argument and the character name as
            // its second.
            newText = string.Format(BBLocalization.Get("ui_new_commander_inbox"), param.Value, param.Character.Name);
		}
		ShowAscensionParticles(false);
		mainLabelAnimator.CrossFade("reveal", 0);
		mainLabel.text = newText;
	}

	private void RevealAscUp(CharacterStats stats)
	{
		ShowAscensionParticles(true);
		mainLabelAnimator.CrossFade("reveal", 0);
		// An ascension above the character's MaxAsc, or an absolved character, shows the
		// ascension-up text; for example, Ascension 3 with MaxAsc 5 shows the max-level-up text
		// instead.
		if (stats.Ascension > stats.Character.MaxAsc || stats.IsAbsolved)
		{
            mainLabel.text = BBLocalization.Get("ui_asc_up");
		} else {
            mainLabel.text = BBLocalization.Get("ui_max_lvl_up");
		}
		BridaFen.MVP.Singleton<TutorialController>.Instance.AddCondition("character_ascended");
	}

	private IEnumerator RevealGetItem(GetCharaParam param, bool isSoul)
	{
		string stringKey = isSoul ? "ui_got_soul" : "ui_got_items";
		Const.ProductType productType = isSoul ? Const.ProductType.Soul : Const.ProductType.Item;
		// Gold uses item id 1 with param.Value as the count, so a Value of 500 shows "x 500"; a
		// soul uses param.Value as its id and shows no count.
		int productId = isSoul ? param.Value : 1;
		string quantityText = isSoul ? string.Empty : string.Format("x {0}", param.Value);
		ShowAscensionParticles(false);
        mainLabel.text = BBLocalization.Get(stringKey);
		mainLabelAnimator.CrossFade("reveal", 0);
		thumbnailAnimator.CrossFade("moveIn", 0);
		// The thumbnail is shown and loaded only after the moveIn animation has been started and
		// the frame has ended.
		yield return new WaitForEndOfFrame();
		thumbnail.gameObject.SetActive(true);
		thumbnail.LoadThumbnail(productType, productId, Const.CharacterAssetType.Face);
		_equipmentBgComponent.SetRarityBg(productType, productId);
		itemQuantityLabel.text = quantityText;
	}

	private void ShowAscensionParticles(bool show)
	{
		if (ascensionParticles != null)
		{
			ParticleSystem[] particles = ascensionParticles.GetComponentsInChildren<ParticleSystem>();
			for (int i = 0; i < particles.Length; i++)
			{
				// Every particle system under ascensionParticles is toggled; hiding also clears
				// the particles already emitted, so none linger on screen.
				particles[i].enableEmission = show;
				if (!show)
				{
					particles[i].Stop();
					particles[i].Clear();
				}
				else
				{
					particles[i].Play();
				}
			}
		}
	}
}
