/*
 * Drives the achievement list screen. On a model change it opens the daily tab if any daily
 * achievement is claimable and the lifetime tab otherwise, hooks up the tab switch, and rebuilds
 * the cells. Single and claim-all requests both post a JSON id list to /achievement/claim and
 * reload when the response arrives; single claims also show reward cut-ins. Every Reload also
 * syncs completed achievements to the social platform through the model.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BridaFen.Common;
using BridaFen.MVP;
using BridaFen.Supernova.Client;
using UnityEngine;
using UnityEngine.UI;

public class AchievementListSceneController : SceneController<AchievementListModel> {
  [SerializeField]
  private LayoutGroup _layoutGroup;
  [SerializeField]
  private GameObject _achievementPrefab;
  [SerializeField]
  private GameObject _claimAllButton;
  [SerializeField]
  private StateSwitchComponent _switch;

  private List<AchievementListCell> _cells;

  /// <summary>
  /// These values are the ints exchanged with the StateSwitchComponent, so SwitchState casts them
  /// straight back.
  /// </summary>
  enum ListState {
    Lifetime = 1,
    Daily = 2,
  };

  private ListState _listState;

  private bool IsDaily {
    get { return _listState == ListState.Daily; }
  }

  public override void Awake() {
    base.Awake();

    _cells = new List<AchievementListCell>();
  }

  protected override void SceneController_OnModelChanged() {
    _listState = AnyDailyAchievementClaimable() ? ListState.Daily : ListState.Lifetime;
    _switch.Init((int)_listState, SwitchState);

    Reload();
  }

  private void SwitchState(int state) {
    _listState = (ListState)state;
    Reload();
  }

  private void Reload() {
    // Destroys every existing cell before rebuilding. Entries already destroyed elsewhere read as
    // null and are dropped without a Destroy call.
    while (_cells.Count > 0) {
      var obj = _cells[0] != null ? _cells[0].gameObject : null;
      _cells.RemoveAt(0);
      if (obj != null) {
        Destroy(obj);
      }
    }

    // Resets the list's vertical anchored position to 0 so the rebuilt list starts at the top.
    if (_layoutGroup != null) {
      var rt = _layoutGroup.GetComponent<RectTransform>();
      var pos = rt.anchoredPosition;
      pos.y = 0.0f;
      rt.anchoredPosition = pos;
    }

    _cells = LoadAchievements(IsDaily);

    if (_claimAllButton != null) {
      // The claim-all button shows only when at least one freshly built cell is claimable.
      _claimAllButton.SetActive(_cells.Find(c => c.Achievement.IsClaimable) != null);
    }
    
    if(null != model) {
      model.SyncAllSocialAchievement();
    }
  }

  /// <summary>
  /// Collects from the current cells, so only achievements on the visible tab are claimed.
  /// </summary>
  public void OnClaimAll() {
    List<ThriftMasterData.Achievement> claimableAchievements = new List<ThriftMasterData.Achievement>();
    foreach(var cell in _cells) {
      if(cell.Achievement.IsClaimable) {
        claimableAchievements.Add(cell.Achievement);
      }
    }
    ClaimAll(claimableAchievements);
  }

  private List<AchievementListCell> LoadAchievements(bool daily) {
    var cells = new List<AchievementListCell>();
    var fullAchievement = ThriftMasterData.Achievement.GetAlphaSortedAchievements(daily);
    foreach (var ach in fullAchievement) {
      cells.Add(CreateCell(ach));
    }

    return cells;
  }

  private bool AnyDailyAchievementClaimable() {
    var fullAchievement = ThriftMasterData.Achievement.GetAlphaSortedAchievements(true);
    return fullAchievement.Exists(ach => ach.IsClaimable);
  }

  private AchievementListCell CreateCell(ThriftMasterData.Achievement ach) {
    var obj = (GameObject)GameObject.Instantiate(_achievementPrefab);
    obj.transform.SetParent(_layoutGroup.transform, false);
    var cell = obj.GetComponent<AchievementListCell>();
    cell.Initialize(ach, OnClaim);

    return cell;
  }

  private void OnClaim(ThriftMasterData.Achievement achievement) {
    // Produces a body such as {"ids":[42]}; the doubled braces are literal braces in
    // string.Format.
    string builder = string.Format("{{\"ids\":[{0}]}}", achievement.Id);
    SendClaimRequest(builder, response => {
        ShowRewardCutin(response);
        Reload();
    });
  }

  /// <summary>
  /// Does nothing for a null or empty list. Ids are joined with commas, so ids 3, 7 and 9 give
  /// {"ids":[3,7,9]}. Unlike a single claim, the response here only reloads the list and shows no
  /// reward cut-in.
  /// </summary>
  private void ClaimAll(List<ThriftMasterData.Achievement> achievements) {
    if (achievements != null && achievements.Count > 0) {
      Reporting.ReportBreadcrumb(string.Format("AchievementListSceneController: ClaimAll: achievements: {0}", achievements.Count));
      StringBuilder builder = new StringBuilder();
      
      for (int i = 0; i < achievements.Count; ++i) {
        builder.Append(achievements[i].Id.ToString());
        if(i < achievements.Count - 1) {
          builder.Append(",");
        }
      }
      string param = string.Format("{{\"ids\":[{0}]}}", builder.ToString());

      SendClaimRequest(param, response => {
        Reload();
      });
    }
  }

  /// <summary>
  /// Posts the body and passes the deserialized response.Result to the callback when one is given.
  /// </summary>
  private void SendClaimRequest(string param, Action<AchievementClaimResponse> onResponse) {
    Singleton<BBRequest>.Instance.Post(
      "/achievement/claim",
      param,
      (SupernovaResponseData<AchievementClaimResponse> response) => {
        if (onResponse != null) {
          onResponse(response.Result);
        }
      },
      true,
      0f
    );
  }

  /// <summary>
  /// Builds one cut-in parameter per reward, all titled with the same localized
  /// achievement-complete string, and runs them as a coroutine on the WorkQueue singleton. A null
  /// response or an empty reward list only leaves a breadcrumb.
  /// </summary>
  private void ShowRewardCutin(AchievementClaimResponse response) {
    if (response == null) {
      Reporting.ReportBreadcrumb("AchievementListSceneController: ShowRewardCutin: no response.");
      return;
    }
    if (response.Rewards == null || response.Rewards.Length == 0) {
      Reporting.ReportBreadcrumb("AchievementListSceneController: ShowRewardCutin: no rewards.");
      return;
    }

    Reporting.ReportBreadcrumb(string.Format("AchievementListSceneController: ShowRewardCutin: rewards: {0}", response.Rewards.Length));
    List<RewardParam> rewardCutinParams = new List<RewardParam>();
    foreach (var r in response.Rewards) {
      rewardCutinParams.Add(new RewardParam(BBLocalization.Get("ui_achievement_complete_title"), r.Quantity, Const.RewardType.Product, (Const.ProductType)r.ProductType, r.ProductId));
    }
    if (rewardCutinParams.Count > 0) {
        Singleton<WorkQueue>.Instance.StartCoroutine(EventCutinManager.ShowRewardCutins(rewardCutinParams.ToArray(), null));
    }
  }
}
