/*
 * Holds the raid boss instance and end reason for the results scene, and sends its claim and share
 * requests. OnClaim reads the event score before posting and reads it again in the success
 * callback. It then fills the response with rewards and score-band cutins before handing it to the
 * caller. OnShare reports to its callback how many players the boss was shared with.
 */
using System;
using System.Collections.Generic;

using BridaFen.Common;
using BridaFen.MVP;
using BridaFen.Supernova.Client;


public class RaidBossResultsSceneModel
{
  public RaidBossInstance RaidBossInstance;
  public RaidBossResultsSceneModel (RaidBossInstance rbInstance, string endReason)
  {
    RaidBossInstance = rbInstance;
    // The current raid event is captured once here, and OnClaim later reads its Id without a null
    // check.
    EventStatusEvent = EventStatus.GetCurrentRaidEvent ();
    EndReason = endReason;
  }

  public EventStatus.Event EventStatusEvent {
    get;
    private set;
  }

  public string EndReason {
    get;
    private set;
  }

  public void OnClaim(Action<RaidBossClaimResponse> cb)
  {
    var rbId = RaidBossInstance.Id;
    var eventData = SuperNovaModelManager.Instance.Get<Gamer>().GetGamerEvent (EventStatusEvent.Id);
    // If the gamer has no record for this event, the starting score counts as 0.
    var scoreBefore = eventData != null ? eventData.Score : 0;
    var param = new Dictionary<string, object> ();
    param.Add ("raidBossesIds", new string[]{ rbId });
    Singleton<BBRequest>.Instance.Post<SupernovaResponseData<RaidBossClaimResponse> > ("/raidboss/claim", param, (response) => {
      if (response.Success)
      {
        // Read again after the response, so the range from scoreBefore to scoreAfter covers the
        // points this claim added. For example, 120 before and 180 after asks for cutins between
        // those scores.
        eventData = SuperNovaModelManager.Instance.Get<Gamer>().GetGamerEvent (EventStatusEvent.Id);
        var scoreAfter = eventData != null ? eventData.Score : 0;
        var isMvp = response.Result.MvpRaidBossesIds.Contains (rbId);
        var isJmvp = response.Result.JuniorMvpRaidBossesIds.Contains (rbId);
        var isGmvp = response.Result.GuildBonusRaidBossesIds.Contains (rbId);
        var cutinTitle = BBLocalization.Get ("raidboss_reward_cutin_title", "Reward given by EP");
        // Rewards are computed locally from the boss definition, based on whether this boss id
        // appears in each MVP list, and they overwrite the response's own rewards field.
        response.Result.rewards = RaidBossInstance.raidDM.GetRewards(RaidBossInstance.GetEarnedRewardTypes (isMvp, isJmvp, isGmvp));
        response.Result.cutins = ThriftMasterData.EpRewards.RewardCutinsBetweenScores (cutinTitle, EventStatusEvent.Id, scoreBefore, scoreAfter, Const.EventPointType.Solo);
        cb (response.Result);
      }
      else if (response.ErrorCode == (int)ErrorCode.RaidBossNotAvailable)
      {
        // For any other error code neither branch runs, and cb is never called.
        SceneRouter.ShowRaidBossEventEndPopup ();
      }
    }, true, 1f);
  }

  public void OnShare(object loadingId, Action<int> cb)
  {
    var param = "{\"rbId\":\"" + RaidBossInstance.Id + "\"}";
    Singleton<BBRequest>.Instance.Post<SupernovaResponseData<RaidBossShareResponse> > ("/raidboss/share", param, (t) => {
      if (t.Success)
      {
        cb (t.Result.SharedWith.Length);
      }
      else if (t.ErrorCode == (int)ErrorCode.FacebookAlreadyLinkedWithAnother)
      {
        // -1 reports the Facebook-linked error to the caller, kept distinct from a share count of
        // zero.
        cb (-1);
      }
      else if (t.ErrorCode == (int)ErrorCode.RaidBossNotAvailable)
      {
        SceneRouter.ShowRaidBossEventEndPopup ();
      }
    }, true, 1f);
    // Runs right after Post returns, not from the response callback.
    LoadingPopupManager.Hide(loadingId);
  }

}
