/*
 * Model for the login bonus popup, built from the gifts just claimed, the campaign id and the
 * current bonus day. The constructor reads master data once, takes the campaign title and builds
 * the reward table sorted by day. On close, the claimed gifts become reward parameters for the
 * close callback.
 */
using BridaFen.Common;
using BridaFen.MVP;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LoginBonusPopupModel : PopupModel
{
    private Action<RewardParam[]> _onPopupClose;
    private int _campainId;
    private GamerRefreshResponse.DailyBonusDesc.ClaimGift[] _claimGifts;
    private ThriftMasterData.MasterData _masterData;

    public string CampaignTitle { get; private set; }
    public List<ThriftMasterData.DailyBonusReward> RewardTable { get; private set; }
    public int CurrentBonusDay { get; private set; }

    public RewardParam[] NewRewards
    {
        // Built fresh on each read, with one login-reward entry per claimed gift, or an empty
        // array when there are none.
        get
        {
            var rewards = new List<RewardParam>();

            foreach(var gift in _claimGifts)
            {
                rewards.Add(new RewardParam(BBLocalization.Get("cutin_reward_title_login"), gift.Quantity, Const.RewardType.Product, (Const.ProductType)gift.Type, gift.Value));
            }

            return rewards.ToArray();
        }
    }

    public ThriftMasterData.DailyBonusReward NextFeaturedReward
    {
        get
        {
            // First featured entry on or after the current day. With featured days 3 and 7 and
            // current day 4, it returns day 7. It returns null when none remains, which
            // FeaturedLoginBonusController shows as all received.
            return RewardTable.Find(x => x.Day >= CurrentBonusDay && x.Featured);
        }
    }

    public LoginBonusPopupModel(GamerRefreshResponse.DailyBonusDesc.ClaimGift[] claimGifts, int campaignId, int currentBonusDay, Action<RewardParam[]> onClose)
    {
        scene = SceneName.LoginBonusPopupScene;

        // A null gift array becomes an empty one so NewRewards can iterate over it.
        _claimGifts = claimGifts ?? new GamerRefreshResponse.DailyBonusDesc.ClaimGift[0];
        _campainId = campaignId;
        _onPopupClose = onClose;
        _masterData = SuperNovaModelManager.Instance.Get<ThriftMasterData.MasterData>();

        CampaignTitle = _masterData.DailyBonusCampaign.Find(c => c.CampaignId == _campainId).Title;
        CurrentBonusDay = currentBonusDay;
        SetRewardTable();
    }

    public void OnPopupClose()
    {
        if (_onPopupClose != null)
        {
            _onPopupClose(NewRewards);
        }
    }

    public ThriftMasterData.Reward GetDisplayReward(ThriftMasterData.DailyBonusReward dailyBonusReward)
    {
        // Only the first reward under the reward id is shown; null when it has none.
        var rewards = _masterData.GetRewards(dailyBonusReward.RewardId);
        return rewards.Count > 0 ? rewards[0] : null;
    }

    private void SetRewardTable()
    {
        var rewardTable = _masterData.GetDailyBonusRewardTable(_campainId);
        RewardTable = rewardTable.Values.ToList();
        RewardTable.Sort((a, b) => { return a.Day.CompareTo(b.Day); });
    }
}
