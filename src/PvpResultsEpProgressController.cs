/*
 * Animates the post-match event-point bar band by band, one band per reward threshold in the given
 * list. Init hides the reward slot and resets the bar, then starts a coroutine. For every element
 * but the last it shows that reward, fills the bar up to its threshold and moves the band start
 * there. The last element either fills the final band up to endScore or, when null, shows MAX.
 * onComplete then runs, and does so straight away for an empty list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ThriftMasterData;
using UnityEngine;
using UnityEngine.UI;

public class PvpResultsEpProgressController : MonoBehaviour {
	[SerializeField]
	private SliderWrapper _progressBar;

	[SerializeField]
	private RewardSlot _rewardSlot;

	[SerializeField]
	private Text _pointsLabel;

	public void Init(long prevEpScore, long startScore, long endScore, List<EpRewards> rewardsList, Action onComplete)
	{
		_rewardSlot.gameObject.SetActive(false);
		_progressBar.SetValues(0, 1, 1);
		StartCoroutine(AnimateProgressBar(prevEpScore, startScore, endScore, rewardsList, onComplete));
	}

	private IEnumerator AnimateProgressBar(long prevEp, long startScore, long endScore, List<EpRewards> rewardsList, Action onComplete)
	{
		// Example: prevEp 100, startScore 150, thresholds 200 and 300, endScore 250: band 100–200
		// fills from 150 to 200, then band 200–300 fills from 200 to 250 under the label 250/300.
		for (int i = 0; i < rewardsList.Count - 1; i++)
		{
			SetRewardIcon(rewardsList[i]);
			// Passed bands are always reached, so their label reads threshold over itself.
			_pointsLabel.text = rewardsList[i].EpThreshold + "/" + rewardsList[i].EpThreshold;
			yield return StartCoroutine(AnimatePoints(startScore, rewardsList[i].EpThreshold, prevEp, rewardsList[i].EpThreshold));
			startScore = rewardsList[i].EpThreshold;
			prevEp = startScore;
		}
		if (rewardsList.Count > 0)
		{
			EpRewards lastRewarElt = rewardsList[rewardsList.Count - 1];
			if (lastRewarElt == null)
			{
				_rewardSlot.gameObject.SetActive(false);
				_progressBar.SetValues(0, 1, 1);
				_pointsLabel.text = "MAX";
			}
			else
			{
				_pointsLabel.text = endScore + "/" + lastRewarElt.EpThreshold;
				SetRewardIcon(lastRewarElt);
				yield return StartCoroutine(AnimatePoints(startScore, endScore, prevEp, lastRewarElt.EpThreshold));
			}
		}
		onComplete();
	}

	/// <summary>
	/// Only the first item of the reward is shown; a reward with no items hides the slot.
	/// </summary>
	private void SetRewardIcon(EpRewards reward)
	{
		GamerReward gamerRewardContainer = new GamerReward(reward.RewardId);
		List<GamerReward.RewardItem> reward_item_list = gamerRewardContainer.GetRewardItemList();
		if (reward_item_list.Count > 0)
		{
			_rewardSlot.gameObject.SetActive(true);
			_rewardSlot.Init((Const.ProductType)reward_item_list[0].Type, reward_item_list[0].Id, reward_item_list[0].Quantity);
		}
		else
		{
			_rewardSlot.gameObject.SetActive(false);
		}
	}

	private IEnumerator AnimatePoints(long beforeScore, long afterScore, long startScore, long endScore)
	{
		_progressBar.SetValues(startScore, endScore, beforeScore);
		yield return StartCoroutine(_progressBar.AnimateValueChange(afterScore, 1.5f));
	}
}
