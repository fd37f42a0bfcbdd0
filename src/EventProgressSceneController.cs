/*
 * Whenever the model changes, this reloads the model's data and redraws the event name and both
 * reward cells. The two click handlers push new scenes onto MVPStack, built from the same model's
 * event id, scores and selected state.
 */
using BridaFen.MVP;
using ThriftMasterData;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An event's progress (SceneRouter.ToEventProgressScene): the player's points and the next
/// event-point reward, the rank and its reward; it opens the event's rewards list and leaderboard.
/// </summary>
public class EventProgressSceneController : SceneController<EventProgressModel>
{
    [SerializeField]
    private Text _eventNameLabel;

    [SerializeField]
    private NextEpRewardCell _nextEpRewardCell;

    [SerializeField]
    private CurrentRankRewardCell _currentRankRewardCell;

    protected override void SceneController_OnModelChanged()
    {
        // RefreshData runs first so that the score, rank and state read below are current.
        model.RefreshData();
        _eventNameLabel.text = model.EventStatusEvent.Name;

        GamerReward.RewardItem nextItem;
        // The call returns the points still needed and hands back the next reward item through
        // nextItem; the cell gets both.
        long epToGo = EpRewards.GetNextGamerRewardItem(model.EventId, model.Score, model.SelectedState, out nextItem);
        _nextEpRewardCell.Setup(model.Score, epToGo, nextItem);
        _currentRankRewardCell.Setup(model.Rank, LeaderboardRewards.GetCurrentGamerRewardItem(model.EventId, model.Rank, model.SelectedState));
        // Removing the handler before adding it keeps a single subscription, even though this runs
        // on every model change; otherwise one click would push the leaderboard once per change.
        _currentRankRewardCell.showLeaderboard -= OnLeaderboardClick;
        _currentRankRewardCell.showLeaderboard += OnLeaderboardClick;
    }

    public void OnRewardsClick()
    {
        // A missing solo or guild event counts as a score of 0 in the rewards list.
        long soloScore = model.GamerEvent == null ? 0 : model.GamerEvent.Score;
        long guildScore = model.GuildEvent == null ? 0 : model.GuildEvent.Score;
        var rewardsModel = new EventRewardsListModel(model.EventId, soloScore, guildScore, EventRewardsListModel.TabCategory.Ep, new EventPointTypeModel(model.SelectedState));
        MVPStack.Instance.Push(new Scene(SceneName.EventRewardsListScene, rewardsModel));
    }

    public void OnLeaderboardClick()
    {
        MVPStack.Instance.Push(new Scene(SceneName.LeaderboardListScene, new LeaderboardListModel(model.EventStatusEvent, new EventPointTypeModel(model.SelectedState))));
    }
}
