/*
 * Builds the PvP match info panel from a PvpMatchSceneModel. Init stores the model, then refreshes
 * race boosts, the rank display, the EP or LP info panel and the next rewards in turn, and each of
 * these reads the stored model. The rank area shows either a leaderboard position or a league
 * widget, never both. The two click handlers push the event rewards or leaderboard scene onto the
 * MVP stack only when the model has a current event, and they rely on Init having run first.
 */
using System;
using System.Collections.Generic;
using BridaFen.Common;
using BridaFen.MVP;
using ThriftMasterData;
using UnityEngine;
using UnityEngine.UI;

public class PvpInfoController : MonoBehaviour
{
	[SerializeField]
	private PvpExtraInfoController lpExtraInfo;

	[SerializeField]
	private PvpExtraInfoController epExtraInfo;

	[SerializeField]
	private Text nextRewardsText;

	[SerializeField]
	private GameObject rewardSlots;

	[SerializeField]
	private PvpRankWidget pvpRankWidget;

	[SerializeField]
	private GameObject lbRankObject;

	[SerializeField]
	private Text lbRank;

	[SerializeField]
	private TipsButton brigadeHelpButton;

	[SerializeField]
	private RaceMatchBoostComponent raceMatchBoostComponent;

	private PvpMatchSceneModel model;

	public void Init(PvpMatchSceneModel model)
	{
		this.model = model;
		UpdateRaceBoosts();
		UpdateRankInfo();
		UpdateInfoUI();
		UpdateRewards();
		brigadeHelpButton.gameObject.SetActive(this.model.PvpBattleType == Const.PvpBattleType.PLATOON);
	}

	private void UpdateRaceBoosts()
	{
		raceMatchBoostComponent.BuildRaceBoosts(model.PvpRaceBoosts);
	}

	private void UpdateRankInfo()
	{
		// Both rank displays start hidden so at most one is turned on below; the leaderboard
		// branch takes priority when EP is shown and the event enables it.
		pvpRankWidget.gameObject.SetActive(false);
		lbRankObject.SetActive(false);
		if (model.ShowEp && model.CurrentEvent.EnableLb)
		{
			EventData gamerEvent = model.GamerEvent;
			lbRankObject.SetActive(true);
			// A missing gamer event or a rank of zero or less shows "--".
			lbRank.text = ((gamerEvent != null && gamerEvent.Rank > 0) ? gamerEvent.Rank.ToString() : "--");
		}
		else if (model.League != null && !model.IsTournament)
		{
			pvpRankWidget.gameObject.SetActive(true);
			pvpRankWidget.SetLeagueAndMultiplier(model.League, model.EpMultiplier);
		}
	}

	private void UpdateInfoUI()
	{
		PvpMatchSceneModel.RankProgress rankProgress = model.GetRankProgress();
		PvpMatchSceneModel.RankProgress rankProgressForText = model.GetRankProgressForText();
		string pointsStr = string.Empty;
		if (rankProgressForText != null)
		{
			string rankingTitle = model.RankingTitle;
			string progressText = string.Empty;
			// Example: Current 120 and Max 200 gives "120/200", while Current 200 or more gives
			// "MAX". pointsStr stays empty when there is no text progress.
			progressText = ((rankProgressForText.Current >= rankProgressForText.Max) ? "MAX" : (rankProgressForText.Current + "/" + rankProgressForText.Max));
			pointsStr = rankingTitle + " " + progressText;
		}
		epExtraInfo.gameObject.SetActive(model.ShowEp);
		// The LP panel needs both EP off and a non-tournament match, so a tournament with EP off
		// shows neither panel.
		lpExtraInfo.gameObject.SetActive(!model.ShowEp && !model.IsTournament);
		if (model.ShowEp)
		{
			epExtraInfo.Init(model.WinStreak, model.WinStreakMultiplier, pointsStr, rankProgress);
		}
		else if (!model.IsTournament)
		{
			lpExtraInfo.Init(model.WinStreak, model.WinStreakMultiplier, pointsStr, rankProgress);
		}
	}

	private void UpdateRewards()
	{
		nextRewardsText.text = model.PvpNextRewardText;
		GamerReward nextRewards = model.NextRewards;
		rewardSlots.SetActive(nextRewards != null);
		if (nextRewards != null)
		{
			SetReward(nextRewards);
		}
	}

	private void SetReward(GamerReward rewards)
	{
		List<GamerReward.RewardItem> rewardItemList = rewards.GetRewardItemList();
		// An empty item list hides the slots again, even though UpdateRewards had shown them for a
		// non-null reward.
		rewardSlots.SetActive(rewardItemList.Count > 0);
		RewardSlot[] componentsInChildren = rewardSlots.GetComponentsInChildren<RewardSlot>();
		foreach (RewardSlot rewardSlot in componentsInChildren)
		{
			// Slot order is 1-based: order 1 shows the first item, and any slot whose order falls
			// outside the list is hidden.
			int itemIndex = rewardSlot.order - 1;
			if (itemIndex >= 0 && itemIndex < rewardItemList.Count)
			{
				GamerReward.RewardItem rewardItem = rewardItemList[itemIndex];
				rewardSlot.gameObject.SetActive(true);
				rewardSlot.Init((Const.ProductType)rewardItem.Type, rewardItem.Id, rewardItem.Quantity);
				// Slots stay visible but lose their button when there is no current event or it
				// does not show EP.
				bool isClickable = model.CurrentEvent != null && model.CurrentEvent.ShouldShowEp;
				rewardSlot.gameObject.GetComponent<BBButton>().enabled = isClickable;
			}
			else
			{
				rewardSlot.gameObject.SetActive(false);
			}
		}
	}

	public void OnRewardClick()
	{
		if (model.CurrentEvent == null)
		{
			return;
		}
		// Opens the rewards list on the EP tab, passing the model's event id, both scores and EPT
		// model.
		Singleton<MVPStack>.Instance.Push(new Scene(SceneName.EventRewardsListScene, new EventRewardsListModel(model.EventId, model.SoloScore, model.GuildScore, EventRewardsListModel.TabCategory.Ep, model.EPTModel)), StackBehaviour.None);
	}

	public void OnRankClick()
	{
		if (model.CurrentEvent != null)
		{
			Singleton<MVPStack>.Instance.Push(new Scene(SceneName.LeaderboardListScene, new LeaderboardListModel(model.CurrentEvent, model.EPTModel)), StackBehaviour.None);
		}
	}
}
