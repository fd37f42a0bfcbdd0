/*
 * Builds the data for the stage result popup. From the star counts before and after a run, it
 * prepares the star and squad multiplier texts and the list of star rewards earned in this run,
 * and it calls the close callback when asked. StageInfo, StarsBefore and Stars must be set before
 * the texts and rewards are built, which is why the constructor assigns them first.
 */
using BridaFen.MVP;
using System.Collections.Generic;
using ThriftMasterData;
using System;

public class StageResultPopupModel : PopupModel
{
    public class StarReward
    {
        public string description;
        public GamerReward.RewardItem rewardItem;
    }

    private Action _onClose;

    public StageResultPopupModel(int starsBefore, int starsAfter, float squadMultiplier, StageInfo stageInfo, Action onClose)
    {
        scene = SceneName.StageResultPopupScene;

        StarsBefore = starsBefore;
        Stars = starsAfter;
        StageInfo = stageInfo;
        MaxStars = stageInfo.GetMaxPossibleStars();

        _onClose = onClose;

        double starMultiplier = StageInfo.GetStarMultiplier(Stars);
        string starMultiplierType = "gold" == StageInfo.StarMultType ? "Gold!" : "EP!";
        // Shown only above 1, with one decimal; e.g. 1.5 gives "1.5" with "Gold!" when
        // StarMultType is gold, and "EP!" otherwise.
        StarMultiplierText = (starMultiplier > 1) ?
            string.Format(BBLocalization.Get("popup_content_star_multiplier"), starMultiplier.ToString("F1"), starMultiplierType) :
            string.Empty;

        // Needs a non-zero multiplier and a qualifying live event; a multiplier of 0 gives an
        // empty text.
        SquadMultiplierText = (squadMultiplier != 0 && ShouldShowSquadMultiplier) ?
            string.Format(BBLocalization.Get("popup_content_squad_multiplier"), squadMultiplier.ToString("F1")) :
            string.Empty;

        BuildNewStarRewards();
    }

    public int Stars { get; private set; }
    public int StarsBefore { get; private set; }
    public int MaxStars { get; private set; }
    public StageInfo StageInfo { get; private set; }
    public string StarMultiplierText { get; private set; }
    public string SquadMultiplierText { get; private set; }

    public List<StarReward> NewStarRewards { get; private set; }

    private void BuildNewStarRewards()
    {
        int[] allRewards = StageInfo.GetAllStarRewardsArray();

        NewStarRewards = new List<StarReward>();

        // Covers only the stars gained in this run: 1 star before and 3 after gives stars 2 and 3,
        // and equal counts give no rewards.
        for (int i = StarsBefore + 1; i <= Stars; i++)
        {

            AddReward(allRewards, i);
        }
    }

    protected virtual void AddReward(int[] allRewards, int starNumber)
    {
        int index = starNumber - 1;
        // Stars past the reward array, or with a reward id of 0 or less, add nothing; only the
        // first item of a reward is kept.
        if (index < allRewards.Length && allRewards[index] > 0)
        {
            GamerReward reward = new GamerReward(allRewards[index]);
            List<GamerReward.RewardItem> rewardItems = reward.GetRewardItemList();
            GamerReward.RewardItem rewardItem = rewardItems[0];

            StarReward starReward = new StarReward();
            starReward.rewardItem = rewardItem;
            starReward.description = string.Format(BBLocalization.Get("ui_star_reward"), starNumber);

            NewStarRewards.Add(starReward);
        }
    }

    private bool ShouldShowSquadMultiplier
    {
        get
        {
            // The squad multiplier needs at least 3 stars and a live event for this stage with EP
            // or LB enabled.
            if (Stars >= 3)
            {
                EventStatus eventStatus = BridaFen.Common.SuperNovaModelManager.Instance.Get<EventStatus>();

                if (eventStatus != null)
                {
                    EventStatus.Event liveEvent = eventStatus.GetLiveEventForStage(StageInfo.StageId);

                    if (liveEvent != null)
                    {
                        if (liveEvent.EnableEp || liveEvent.EnableLb)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
    }

    public void OnPopupClose()
    {
        if (_onClose != null)
        {
            _onClose();
        }
    }
}
