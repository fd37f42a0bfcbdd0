/*
 * Sends claim and remove requests for raid boss instances and turns each successful response into
 * the data the rewards scene shows. The reward list is built locally, EP reward cutins come from
 * the gamer's event score before and after the request, and a chest id is picked. The single-boss
 * methods wrap one instance in a list and delegate to the batch methods. The loading popup is
 * hidden as soon as Post returns, not in the response callback. The callback receives a result
 * only on success; a RaidBossNotAvailable error shows the event-end popup instead.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using BridaFen.MVP;
using BridaFen.Common;
using BridaFen.Supernova.Client;
using ThriftMasterData;

public class RaidBossListSceneModel
{
    public void OnClaim( object loadingId, RaidBossInstance rb, int eventId, Action<RaidBossClaimResponse> cb )
    {
        OnClaimAll( loadingId, new List<RaidBossInstance> { rb }, eventId, cb );
    }

    public void OnClaimAll( object loadingId, List<RaidBossInstance> rbInstances, int eventId, Action<RaidBossClaimResponse> cb )
    {
        // Calculate ep earned for rewardCutin
		EventData eventData  = SuperNovaModelManager.Instance.Get<Gamer>().GetGamerEvent(eventId);
        // The score is captured before the request so the cutins can cover the EP gained between
        // the two snapshots. A missing event counts as a score of 0.
        long scoreBefore = eventData != null ? eventData.Score : 0;

        var request = new Dictionary<string, object>();
        request.Add("raidBossesIds", rbInstances.Select( r => r.Id ).ToArray());
        Singleton<BBRequest>.Instance.Post<SupernovaResponseData<RaidBossClaimResponse>>(
			"/raidboss/claim",
			request, delegate(SupernovaResponseData<RaidBossClaimResponse> response) {
            if (response.Success)
            {
                eventData  = SuperNovaModelManager.Instance.Get<Gamer>().GetGamerEvent(eventId);
                long scoreAfter = eventData != null ? eventData.Score : 0;
                string cutinTitle = BBLocalization.Get("raidboss_reward_cutin_title", "Reward given by EP");
                // The server's rewards field is overwritten with rewards built from each boss's
                // master data and the MVP, junior MVP and guild bonus id lists in the response.
                response.Result.rewards = GetRewards(rbInstances, response.Result).ToArray();
                response.Result.cutins = EpRewards.RewardCutinsBetweenScores(cutinTitle, eventId, scoreBefore, scoreAfter, Const.EventPointType.Solo);
                response.Result.raidBossChestId = FindRaidBossChestId(rbInstances);
                cb(response.Result);
            }
            else if( response.ErrorCode == (int)ErrorCode.RaidBossNotAvailable )
            {
                SceneRouter.ShowRaidBossEventEndPopup();  
            }
        }, silent: true, retryDelay: 1);
        // This runs right after Post returns, whatever the outcome, so the loading popup does not
        // stay open until the response arrives.
        LoadingPopupManager.Hide(loadingVM: loadingId);
    }

    public void OnRemove( object loadingId, RaidBossInstance rb, int eventId, Action<RaidBossClaimResponse> cb )
    {
        // A null instance here means the boss vanished from the controller's list. The popup shown
        // by the caller still has to be hidden.
        if( rb == null )
        {
            LoadingPopupManager.Hide(loadingVM: loadingId);
            return;
        }
        OnRemoveAll( loadingId, new List<RaidBossInstance> { rb }, eventId, cb );
    }

    public void OnRemoveAll( object loadingId, List<RaidBossInstance> rbInstances, int eventId, Action<RaidBossClaimResponse> cb )
    {
        // With nothing to remove, no request is sent, but the caller's loading popup is still
        // hidden.
        if (rbInstances.Count == 0)
        {
            LoadingPopupManager.Hide(loadingVM: loadingId);
            return;
        }

        // Calculate ep earned for rewardCutin
		EventData eventData  = SuperNovaModelManager.Instance.Get<Gamer>().GetGamerEvent(eventId);
        long scoreBefore = eventData != null ? eventData.Score : 0;

        var request = new Dictionary<string, object>();
        request.Add("raidBossesIds", rbInstances.Select( r => r.Id ).ToArray());
        Singleton<BBRequest>.Instance.Post<SupernovaResponseData<RaidBossClaimResponse>>(
			"/raidboss/remove",
			request, 
            delegate(SupernovaResponseData<RaidBossClaimResponse> response) 
            {
                if (response.Success)
                {
                    eventData  = SuperNovaModelManager.Instance.Get<Gamer>().GetGamerEvent(eventId);
                    long scoreAfter = eventData != null ? eventData.Score : 0;
                    string cutinTitle = BBLocalization.Get("raidboss_reward_cutin_title", "Reward given by EP");
                    // Without claimed ids the reward list is empty, and the list controller then
                    // removes the bosses at once without any popup.
                    if (response.Result.ClaimedRaidBossesIds == null )
                    {
                        response.Result.rewards = new RaidBossGamerReward[0];
                    }
                    else
                    {
                        // Only bosses the server reports as claimed during the remove get rewards.
                        // The chest id below, however, is picked from every instance sent.
                        List<RaidBossInstance> removedRaidBossInstances = rbInstances.FindAll( r => response.Result.ClaimedRaidBossesIds.Contains(r.Id) );
                        response.Result.rewards = GetRewards(removedRaidBossInstances, response.Result).ToArray();
                    }
                    response.Result.cutins = EpRewards.RewardCutinsBetweenScores(cutinTitle, eventId, scoreBefore, scoreAfter, Const.EventPointType.Solo);
                    response.Result.raidBossChestId = FindRaidBossChestId(rbInstances);
                    cb(response.Result);
                }
                else if( response.ErrorCode == (int)ErrorCode.RaidBossNotAvailable )
                {
                    SceneRouter.ShowRaidBossEventEndPopup();  
                }
        }, silent: true, retryDelay: 1);
        LoadingPopupManager.Hide(loadingVM: loadingId);
    }

    private List<RaidBossGamerReward> GetRewards(List<RaidBossInstance> rbInstances, RaidBossClaimResponse response)
    {
        List<RaidBossGamerReward> rewards = new List<RaidBossGamerReward>();
        rbInstances.ForEach( r =>
            {
                // Each Contains call reads a response id list, so the MVP, junior MVP and
                // guild-bonus lists must be non-null in a successful response.
                bool mvp = response.MvpRaidBossesIds.Contains(r.Id);
                bool juniorMvp = response.JuniorMvpRaidBossesIds.Contains(r.Id);
                bool guildBonus = response.GuildBonusRaidBossesIds.Contains(r.Id);

                rewards.AddRange( r.raidDM.GetRewards(r.GetEarnedRewardTypes(mainMvp: mvp, juniorMvp: juniorMvp, guildBonus: guildBonus)));
            }
        );
        // Grouping applies only when more than one boss was processed. A single boss keeps its
        // rewards in master-data order.
        if (rbInstances.Count > 1)
        {
            rewards = GroupRewards(rewards);
        }

        return rewards;
    }

    private List<RaidBossGamerReward> GroupRewards(List<RaidBossGamerReward> rewards)
    {
        List<RaidBossGamerReward> groupedRewards = new List<RaidBossGamerReward>();
        int ep = 0;
        // All rewards flagged ignoreType are treated as EP and merged into one leading entry. For
        // example, quantities 30 and 20 become a single reward of 50, and no entry is added when
        // the total is 0.
        rewards.ForEach(r =>
            {
                if (r.ignoreType)
                {
                    ep +=r.reward.Quantity;
                }
            }
        );
        if (ep > 0)
        {
            groupedRewards.Add(new RaidBossGamerReward(ep));
        }

        // The remaining rewards are reordered type by type in the order Enum.GetValues returns.
        // Entries of the same type stay separate and are not summed.
        foreach (Const.RaidBossRewardType rewardType in Enum.GetValues(typeof(Const.RaidBossRewardType)))
        {
            groupedRewards.AddRange( rewards.FindAll( r =>  (!r.ignoreType && r.type == rewardType) ));
        }
        return groupedRewards;
    }

    private int  FindRaidBossChestId(List<RaidBossInstance> rbInstances )
    {
        int raidBossChestId = 0;
        int maxDisplayLevel = 0;
        
        // Only a strictly higher DisplayLevel replaces the choice, so ties keep the earlier boss.
        // For example, levels 3, 5, 5 give the second boss's DefId. An empty list, or one where
        // every level is 0 or less, returns 0.
        foreach( RaidBossInstance rbInstance in rbInstances )
        {
            if ( rbInstance.raidDM.DisplayLevel > maxDisplayLevel )
            {
                raidBossChestId = rbInstance.DefId;
                maxDisplayLevel = rbInstance.raidDM.DisplayLevel;
            }
        }

        return raidBossChestId;
    }
}
