/*
 * Shows an array of rewards, one per tap. ShowReward reads the current entry and sets the title.
 * It then picks the thumbnail, background, description text and one effect object by reward type,
 * and for products also by product type. Finally it fills the amount label and reveals the UI.
 * OnNext hides the UI and the effects, advances the index, and either shows the next reward or
 * completes the cutin after the last one.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using ThriftMasterData;
using BridaFen.Common;

public class RewardCutinHandler : CutinHandler<RewardParam []>
{
	/// <summary>
	/// Quantities above 9 count up from 0 over rewardIncreaseDuration; 9 or fewer are shown at
	/// once.
	/// </summary>
	const int minRewardAmount = 9;
	const float  rewardIncreaseDuration = .7f;

	[SerializeField]
	ItemThumbnail itemThumbnail;
	[SerializeField]
	Text rewardTitleLabel;
	[SerializeField]
	Text rewardTitleLabelShadow;
	[SerializeField]
	Text rewardAmountLabel;
	[SerializeField]
	GameObject revealUI;
	[SerializeField]
	GameObject goldVFX;
	[SerializeField]
	GameObject sigilVFX;
	[SerializeField]
	GameObject gearVFX;
	[SerializeField]
	GameObject xpVFX;
	[SerializeField]
	GameObject epVFX;
	[SerializeField]
	GameObject currencyVFX;
	[SerializeField]
	EquipmentBgComponent _equipmentBgComponent;

	RewardParam [] rewards;
	int currentRewardIndex;

	protected override void OnParamSet ()
	{
		rewards = cutinParam;
		ShowReward ();
	}

	public override void OnNext ()
	{
		// These are hidden before the index moves, so the previous reward's effect doesn't stay on
		// under the next one.
		revealUI.SetActive (false);
		HideVFX ();
		currentRewardIndex++;
		if (currentRewardIndex >= rewards.Length)
		{
			CutinCompleted = true;
		}
		else {
			ShowReward ();
		}
	}

	private void ShowReward ()
	{
		var reward = rewards [currentRewardIndex];
		SetTitle (reward.Title);
		var desc = string.Empty;
		var showIncreaseAnimation = true;

		SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundEffect (SoundManager.SoundEffect.GetReward);

		switch (reward.RewardType)
		{
		case Const.RewardType.Xp:
			_equipmentBgComponent.Clear();
			itemThumbnail.LoadThumbnail (Const.ImageCategory.XpReward, reward.ProductType,
				reward.ProductId, Const.CharacterAssetType.Face);
			desc = BBLocalization.Get ("ui_exp_caps");
			showIncreaseAnimation = true;
			xpVFX.SetActive (true);
			break;
		case Const.RewardType.Ep:
			_equipmentBgComponent.Clear();
			itemThumbnail.LoadThumbnail (Const.ImageCategory.EpReward, reward.ProductType,
				reward.ProductId, Const.CharacterAssetType.Face);
			desc = BBLocalization.Get ("ui_event_points");
			showIncreaseAnimation = true;
			epVFX.SetActive (true);
			break;
		case Const.RewardType.Product:
			// Products get a rarity background, while XP and EP rewards clear it.
			_equipmentBgComponent.SetRarityBg(reward.ProductType, reward.ProductId);
			itemThumbnail.LoadThumbnail (reward.ProductType,
				reward.ProductId, Const.CharacterAssetType.Face);
			desc = SuperNovaModelManager.Instance.Get<MasterData> ().GetProductName (reward.ProductType, reward.ProductId);
			switch (reward.ProductType)
			{
			case Const.ProductType.Item:
				showIncreaseAnimation = true;
				// Item id 1 gets the gold effect; every other item gets the generic currency
				// effect.
				if (reward.ProductId == 1)
				{
					goldVFX.SetActive (true);
				}
				else {
					currencyVFX.SetActive (true);
				}
				break;
			case Const.ProductType.InAppCurrency:
				showIncreaseAnimation = true;
				sigilVFX.SetActive (true);
				// Pluralizes the product name with a plain "s" when the quantity is above one.
				if (reward.Quantity > 1)
					desc += "s";
				break;
			default:
				gearVFX.SetActive (true);
				break;
			}
			break;
		}

		if (showIncreaseAnimation)
		{
			StartCoroutine (ShowRewardAmount (reward.Quantity, desc, rewardIncreaseDuration));
		}
		else {
			rewardAmountLabel.text =  desc;
		}
		revealUI.SetActive (true);
	}

	private IEnumerator ShowRewardAmount (int rewardQuantity, string rewardDesc, float duration)
	{
		// Records which reward this count belongs to. If a tap advances the index mid-count, the
		// loop breaks so it can't overwrite the next reward's label.
		int rewardIndex = currentRewardIndex;
		float timeElapsed = 0f;
		if (rewardQuantity > minRewardAmount)
		{
			while (timeElapsed < duration)
			{
				if (rewardIndex != currentRewardIndex)
				{
					break;
				}
				timeElapsed += Time.deltaTime;
				// Lerp clamps t to 1, so the last pass shows the full amount. For example, a
				// quantity of 100 at 0.35 s out of 0.7 s shows 50.
				var value = (int)Mathf.Lerp (0, rewardQuantity, timeElapsed / duration);
				rewardAmountLabel.text = string.Format ("{0} {1}", value, rewardDesc);
				yield return null;
			}
		}
		else {
			rewardAmountLabel.text = string.Format ("{0} {1}", rewardQuantity, rewardDesc);
		}
	}


	private void SetTitle (string title)
	{
		rewardTitleLabel.text = title;
		rewardTitleLabelShadow.text =  title;
	}

	private void HideVFX()
	{
		// Every effect object is turned off, whichever one the last reward used.
		goldVFX.SetActive(false);
		sigilVFX.SetActive(false);
		gearVFX.SetActive(false);
		xpVFX.SetActive(false);
		epVFX.SetActive(false);
		currencyVFX.SetActive(false);
    }
}
