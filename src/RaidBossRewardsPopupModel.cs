/*
 * Carries what the rewards popup needs, built from an optional boss instance and an optional claim
 * response. Missing parts fall back to null or 0. GetRewardList decides which rewards the table
 * lists.
 */
using System.Collections.Generic;

using ThriftMasterData;
using BridaFen.MVP;

public class RaidBossRewardsPopupModel : PopupModel
{
  public RaidBossRewardsPopupModel(RaidBossInstance rbInstance, RaidBossClaimResponse response, System.Action cb)
  {
    this.scene = SceneName.RaidBossRewardsPopupScene;
    this.RbInstance = rbInstance;
    this.Rewards = response != null ? response.rewards : null;
    // The guild attacker count needs both the instance and the response map; without either it is
    // 0, and it is also 0 when the id is absent from the map.
    this.GuildAttackersCount = rbInstance == null || response == null || response.GuildAttackerCounts == null ? 0 : response.GuildAttackerCounts.TryGetValue(rbInstance.Id, 0);
    this.ChestId = response != null ? response.raidBossChestId : 0;
    this.closeCallback = cb;
  }

  public RaidBossInstance RbInstance {
    get;
    private set;
  }

  public RaidBossGamerReward[] Rewards {
    get;
    private set;
  }

  public int GuildAttackersCount {
    get;
    private set;
  }

  public int ChestId {
    get;
    private set;
  }

  public System.Action closeCallback {
    get;
    private set;
  }

  public List<RaidBossGamerReward> GetRewardList(RaidBossStatus status) {
    // Claimed rewards are returned for DEFEATED. Any other status, or no claim, yields the boss's
    // full reward list, or an empty list when there is no instance.
    if (status == RaidBossStatus.DEFEATED && Rewards != null) {
      // A new list is built on every call, so callers can change it without affecting the model.
      return new List<RaidBossGamerReward>(Rewards);
    }
    var r = new List<RaidBossGamerReward>();
    if (RbInstance != null) {
      r.AddRange(RbInstance.raidDM.GetRewards(null));
    }
    return r;
  }
}
