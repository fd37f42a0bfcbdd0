/*
 * Popup that shows raid boss rewards in one of two layouts chosen from the model: a single boss
 * (instance given) or a batch claim (rewards only). The single view animates the reveal only for a
 * defeated boss with claimed rewards. Otherwise it shows the list directly and keeps the player
 * panel updated from RaidBossSync, showing an error popup if the boss disappears. Both paths build
 * a RaidBossRewardsDataSource and pass it either to the animation controller or straight to the
 * table.
 */
using BridaFen.Common;
using BridaFen.MVP;

using UnityEngine;
using UnityEngine.UI;

public class RaidBossRewardsPopupController : PopupController<RaidBossRewardsPopupModel>
{
  [SerializeField] private GameObject singleContainer;
  [SerializeField] private GameObject multipleContainer;
  [SerializeField] private RaidBossPlayerContainerController rbPlayerContainerController;
  [SerializeField] private TimerLabelController expiresAtController;
  [SerializeField] private Text titleLabel;
  [SerializeField] private Text subtitleLabel;
  [SerializeField] private UITableView tableView;
  [SerializeField] private GameObject cellPrefab;
  [SerializeField] private RectTransform multipleRect;

  private RaidBossRewardsPopupModel model;
  private RaidBossRewardsAnimationController animationController;

  protected override void OnModelChanged()
  {
    // The base class's model is cached for the other methods and for Close.
    model = sceneModel;
    animationController = GetComponent<RaidBossRewardsAnimationController>();

    // The instance takes priority, so when both are set the single layout is used.
    if (model.RbInstance != null) {
      InitSingle();
    } else if (model.Rewards != null) {
      InitMultiple();
    } else {
      Log.Error("RaidBossRewardsPopupController: No raid boss instance or rewards given to init");
    }
  }

  void InitSingle() {
    singleContainer.SetActive(true);
    multipleContainer.SetActive(false);

    titleLabel.text = BBLocalization.Get("raidboss_rewards_title", "RaidBoss Rewards");
    var status = model.RbInstance.Status;
    UpdateUI(model.RbInstance);

    // Animation runs only for a defeated boss with claimed rewards; an alive boss or a plain
    // preview shows possible rewards instead.
    var shouldAnimate = (status == RaidBossStatus.DEFEATED && model.Rewards != null);

    // setup social
    rbPlayerContainerController.SetSocialActive(
      shouldAnimate,
      model.GuildAttackersCount
    );

    // setup subtitle
    subtitleLabel.text = shouldAnimate ? BBLocalization.Get("raidboss_rewards_subtitle_yours", "Your Rewards") : BBLocalization.Get("raidboss_rewards_subtitle_all", "Possible Rewards");

    // setup timer
    expiresAtController.gameObject.SetActive(status == RaidBossStatus.ALIVE);
    if (status == RaidBossStatus.ALIVE) {
      expiresAtController.Init(1000d);
      expiresAtController.StartTimer(model.RbInstance.ExpireAt);
    } else if (status == RaidBossStatus.DEFEATED) {
      StartCoroutine(Singleton<SoundManager>.Instance.PlayJingle(SoundManager.SoundEffect.BattleWin));
    }

    // With DEFEATED, GetRewardList returns the claimed rewards when present and otherwise the
    // boss's full reward table, which backs the Possible Rewards view.
    var tableViewDataSource = new RaidBossRewardsDataSource(cellPrefab, model.GetRewardList(RaidBossStatus.DEFEATED));
    if (shouldAnimate) {
      animationController.Init(model.RbInstance.DefId, true, tableViewDataSource);
    } else {
      tableView.DataSource = tableViewDataSource;
      // Only in the non-animated case does the popup listen for raid boss changes to refresh the
      // player panel while it stays open.
      StartCoroutine((SuperNovaModelManager.Instance as BB2SupernovaModelHandler).OnChange<RaidBossSync>(0.3f, UpdateSync)); 
    }
  }

  void InitMultiple() {
    singleContainer.SetActive(false);
    multipleContainer.SetActive(true);
    expiresAtController.gameObject.SetActive(false);

    titleLabel.text = BBLocalization.Get("raidboss_rewards_title_all", "Collect All Rewards");
    subtitleLabel.text = BBLocalization.Get("raidboss_rewards_subtitle_yours", "Your Rewards");

    StartCoroutine(Singleton<SoundManager>.Instance.PlayJingle(SoundManager.SoundEffect.BattleWin));

    var tableRect = tableView.GetComponent<RectTransform>();
    // The table is moved and resized to match the multiple layout's placeholder rect.
    tableRect.localPosition = multipleRect.localPosition;
    tableRect.sizeDelta = multipleRect.sizeDelta;

    var tableViewDataSource = new RaidBossRewardsDataSource(cellPrefab, model.GetRewardList(RaidBossStatus.DEFEATED));
    // ChestId takes the place of the boss DefId, so the chest asset path is built from it. Passing
    // false skips player particles and selects bigTableDelay.
    animationController.Init(model.ChestId, false, tableViewDataSource);
  }

  void UpdateSync(RaidBossSync rbSync) {
    // Looks the boss up by its id as a string; a missing entry means the boss is no longer listed.
    var rbInstance = rbSync.RaidBossList.TryGetValue(model.RbInstance.Id.ToString(), null);

    if (rbInstance == null) {
      var title = BBLocalization.Get("raidboss_not_available_title");
      var message = BBLocalization.Get("raidboss_not_available_msg");
      // The error popup's OK action also closes this rewards popup.
      var popupModel = StandardPopupDataModel.Ok(title, message, () => Close());
      Singleton<MVPStack>.Instance.Push(new Popup(popupModel, popupModel.scene, true), StackBehaviour.None, null);
      return;
    } 

    UpdateUI(rbInstance);
  }

  void UpdateUI(RaidBossInstance rbInstance) {
    rbPlayerContainerController.Configure(rbInstance);
  }

  public override void Close()
  {
    // The model's callback runs after the base close, and only if one was given.
    base.Close();
    if (model.closeCallback != null) {
      model.closeCallback();
    }
  }
}
