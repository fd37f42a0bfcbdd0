/*
 * Fills one leaderboard reward row. It shows the player's rank and the reward item's name,
 * thumbnail and rarity background, and can run a countdown label. ShowLeaderboard passes a request
 * to open the leaderboard on to whoever subscribed to showLeaderboard.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
public class CurrentRankRewardCell : MonoBehaviour 
{
	[SerializeField] private Text _lbRewardTitleLabel = null;
	[SerializeField] private Text _lbRankLabel = null;
	[SerializeField] private Text _lbTimerLabel = null;
	[SerializeField] private Text _lbTimerTitleLabel = null;
	[SerializeField] private ItemThumbnail _lbRewardThumbnail = null;
	[SerializeField] private EquipmentBgComponent _equipmentBgComponent = null;
	
	public event Action showLeaderboard;

	public void Setup(int rank, GamerReward.RewardItem leaderboardGamerRewardItem)
	{
		// A rank of zero or below, such as 0 for an unranked player, is shown as "--".
		_lbRankLabel.text = rank > 0 ? rank.ToString() : "--";

		if(leaderboardGamerRewardItem != null)
		{
			_lbRewardTitleLabel.text = leaderboardGamerRewardItem.Name;
			// The reward's integer Type is cast to a product type, so the thumbnail and the rarity
			// background look up the same item by Id.
			var type      = (Const.ProductType)leaderboardGamerRewardItem.Type;
			_lbRewardThumbnail.LoadThumbnail(type, leaderboardGamerRewardItem.Id, Const.CharacterAssetType.Face);
			_equipmentBgComponent.SetRarityBg(type, leaderboardGamerRewardItem.Id);
		}
		else
		{
			// With no reward, the title, thumbnail and background are all cleared, so nothing from
			// an earlier Setup call stays visible.
			_lbRewardTitleLabel.text = string.Empty;
			_lbRewardThumbnail.Clear();
			_equipmentBgComponent.Clear();
		}
	}

	public void InitTimer(int endAt, double timerInterval, Action hanelExprired)
	{
		// A timer component is added to the label's own game object and given the label, the
		// interval and the end time. The caller's callback is then subscribed to its expiry event.
		var timerController = _lbTimerLabel.gameObject.AddComponent<TimerLabelController>();
		timerController.Init(timerInterval, _lbTimerLabel);
		timerController.StartTimer(endAt);
		timerController.OnTimeExpired += hanelExprired;
	}

	public void HideTimer()
	{
		_lbTimerLabel.enabled      = false;
		_lbTimerTitleLabel.enabled = false;
	}

	public void ShowLeaderboard()
	{
		// Does nothing when no listener has subscribed.
		if (showLeaderboard != null)
			showLeaderboard();
	}
	
}
