/*
 * Shows the outcome of a raid boss fight: the win, lose or expired panel, the claim, share and
 * fight buttons, and the player panel, all driven by model.RaidBossInstance. On every RaidBossSync
 * change the same boss is looked up by Id and the screen is redrawn from the fresh copy. When the
 * model arrives, a defeated boss is claimed automatically; for any other status the raid energy
 * notification is checked instead. The claimed and shared flags keep each button hidden once it
 * has been used.
 */
using UnityEngine;
using UnityEngine.UI;

using BridaFen.MVP;
using BridaFen.Common;

public class RaidBossResultSceneController : SceneController<RaidBossResultsSceneModel>
{
    [SerializeField] private RaidBossLoader raidBossLoader;
    [SerializeField] private GameObject winContainer;
    [SerializeField] private GameObject loseContainer;
    [SerializeField] private LocalizedTextController loseText;
    [SerializeField] private GameObject expiredContainer;
    [SerializeField] private GameObject claimButton;
    [SerializeField] private GameObject shareButton;

    [SerializeField] private BBButton fightButton;
    [SerializeField] private RaidBossUIListController rbListButton;
    [SerializeField] private RaidBossPlayerContainerController playerController;

    private RaidBossRefreshController rbRefreshController;
    private RaidBossStatsController statsController;

    private bool claimed;
    private bool shared;

    public override void Awake()
    {
        base.Awake();
        rbRefreshController = GetComponent<RaidBossRefreshController>();
        // Both components are expected on the same GameObject. SceneController_OnModelChanged uses
        // them without null checks.
        statsController = GetComponent<RaidBossStatsController>();

        claimed = false;
        shared = false;

        Singleton<SoundManager>.Instance.PlayMusic( SoundManager.BGM.Home );
    }

    protected override void SceneController_OnModelChanged()
    {
        statsController.Init(model.RaidBossInstance.raidDM);
        // The social part of the player panel stays hidden with a count of 0 until a claim
        // response supplies the guild attacker count.
        playerController.SetSocialActive(false, 0);

        // The lose title key gets suffix 1 for the "escaped" end reason and 2 for anything else,
        // for example "rb_result_you_lose_title2".
        int endReasonTextIndex = model.EndReason == "escaped" ? 1 : 2;
        loseText.SetTextFromKey( "rb_result_you_lose_title" + endReasonTextIndex );

        if (model.RaidBossInstance.Status == RaidBossStatus.DEFEATED)
        {
            playerController.Configure(model.RaidBossInstance );
            OnClaimClick();
            // The flag is set right after the automatic claim so the UpdateUI call below hides the
            // claim button even before the claim response arrives.
            claimed = true;
        }
        else
        {
            CheckVigorNotification();
        }

        UpdateUI( model.RaidBossInstance);

        rbListButton.Configure( SuperNovaModelManager.Instance.Get<RaidBossSync>() );
        rbRefreshController.Init();
        StartCoroutine( ( SuperNovaModelManager.Instance as BB2SupernovaModelHandler ).OnChange<RaidBossSync>( 0.1f, UpdateSync ) );
    }

    private void UpdateSync( RaidBossSync raidSync )
    {
        rbListButton.Configure(raidSync);
    
        // The sync list is keyed by the boss Id as a string. A null result leaves the screen
        // unchanged.
        var syncInstance = raidSync.RaidBossList.TryGetValue( model.RaidBossInstance.Id.ToString() );
        if( syncInstance == null ) return;
        
        UpdateUI(syncInstance);
    }

    private void UpdateUI( RaidBossInstance rbInstance )
    {
        // The model's instance is replaced so the later claim, share and fight handlers act on the
        // latest status and Hp.
        model.RaidBossInstance = rbInstance;
        statsController.UpdateInstance(model.RaidBossInstance);
        raidBossLoader.SetAndLoadRaidBoss( model.RaidBossInstance.DefId, model.RaidBossInstance.Hp );
        UpdateUI(model.RaidBossInstance.Status);
    }

    private void UpdateUI(RaidBossStatus status )
    {
        var rbDM = model.RaidBossInstance.raidDM;

        winContainer.SetActive( status == RaidBossStatus.DEFEATED );
        loseContainer.SetActive( status == RaidBossStatus.ALIVE );
        expiredContainer.SetActive( status == RaidBossStatus.EXPIRED );
        // The claim button shows only for a DEFEATED boss that has not been claimed yet. The share
        // button additionally needs an ALIVE boss, both sharing flags on the instance and master
        // data, and no earlier share.
        claimButton.SetActive(!claimed && status == RaidBossStatus.DEFEATED);
        shareButton.SetActive(!shared && status == RaidBossStatus.ALIVE && model.RaidBossInstance.CanBeShared && rbDM.IsShareable);
        fightButton.interactable = (status == RaidBossStatus.ALIVE);
        playerController.gameObject.SetActive( status != RaidBossStatus.EXPIRED );
        if( status != RaidBossStatus.EXPIRED )
        {
            playerController.Configure( model.RaidBossInstance );
        }
    }

    public void OnClaimClick()
    {
        if( SceneRouter.HandlingRaidBossEventEnd (model.EventStatusEvent ) )
            return;

        model.OnClaim(delegate(RaidBossClaimResponse response)
            {
                // These checks exist because the response may arrive after the scene's model or
                // objects have gone.
                if (model == null) return;
                SceneRouter.ToRaidBossRewards(model.RaidBossInstance, response, delegate { rbRefreshController.RemoveRBInstance(model.RaidBossInstance.Id); CheckVigorNotification();});
                claimed = true;
                if (claimButton != null) claimButton.SetActive(false);

                if( playerController != null && model.RaidBossInstance != null )
                {
                    // The contribution count is this boss's entry in GuildAttackerCounts, or 0
                    // when the response or its map is missing.
                    int contributionCount = response == null || response.GuildAttackerCounts == null ? 0 : response.GuildAttackerCounts.TryGetValue( model.RaidBossInstance.Id, 0 );
                    playerController.SetSocialActive(true, contributionCount);
                }
            });
    }

    private void CheckVigorNotification()
    {
        Gamer g = SuperNovaModelManager.Instance.Get<Gamer>();
        GamerSync gs = SuperNovaModelManager.Instance.Get<GamerSync>();

        // The notification is considered only while raid boss energy is below the maximum.
        if (g.RaidBossEnergy < gs.MaxRaidBossBattleEnergy)
        {
            NotificationPopupTracker.ShowRaidBossNotificationPopupFirstTime();
        }
    }

    public void OnShareClick()
    {
        if (shared) return;
        // The flag is set before any check, so even an attempt that stops early cannot be
        // repeated.
        shared = true;

        if( SceneRouter.HandlingRaidBossEventEnd (model.EventStatusEvent ) )
            return;

        if ( model.RaidBossInstance.Status == RaidBossStatus.EXPIRED )
        {
            BlockShare();
            return;
        }

        object loadingVM = LoadingPopupManager.Show(hintType: LoadingViewModel.HintType.None);
        model.OnShare(loadingVM, delegate(int amount)
          {
              shareButton.SetActive(false);

              string title, message;
              // A positive amount is the number of people reached, 0 means the share failed, and a
              // negative amount is handled as an expired boss.
              if ( amount > 0 )
              {
                title = BBLocalization.Get("raidboss_share_success_title", "Success");
                message = string.Format(BBLocalization.Get("raidboss_share_success_message", "Successfully asked for help to defeat this boss. You shared this with {0} people"), amount);
              }
              else if ( amount == 0 )
              {
                title = BBLocalization.Get("raidboss_share_fail_title", "Failed");
                message = BBLocalization.Get("raidboss_share_fail_message", "Couldn't ask for help to defeat this boss. Try again next time.");
              }
              else
              {
                BlockShare();
                return;
              }

              StandardPopupDataModel popupModel = StandardPopupDataModel.Full(title, message, null, null, BBLocalization.Get("rb_share_ok"), null);
              Singleton<MVPStack>.Instance.Push(new Popup(popupModel, popupModel.scene, true));
          });
    }

    private void BlockShare()
    {
        string title = BBLocalization.Get("raidboss_share_fail_title", "Failed");
        string message = BBLocalization.Get("raidboss_share_expire_message", "Can't ask for help because this boss has escaped.");

        StandardPopupDataModel popupModel = StandardPopupDataModel.Full(title, message, null, null, BBLocalization.Get("rb_share_ok"), delegate
            {
            // Once the popup is dismissed, the screen is redrawn as EXPIRED without changing the
            // model's status, which also hides the share and fight controls.
            UpdateUI(RaidBossStatus.EXPIRED);
        });
        Singleton<MVPStack>.Instance.Push(new Popup(popupModel, popupModel.scene, true));
    }

    public void OnFight()
    {
        if( SceneRouter.HandlingRaidBossEventEnd (model.EventStatusEvent ) )
            return;

        // Home replaces the whole stack first, then the list scene is pushed on top of it. For an
        // ALIVE boss, pre-battle is opened after that, so the list and Home sit behind it.
        Singleton<MVPStack>.Instance.Push( new Scene(SceneName.HomeScene ), StackBehaviour.ReplaceAll | StackBehaviour.History | StackBehaviour.DontPop );
        Scene nextScene = new Scene(SceneName.RaidBossListScene, new RaidBossListSceneModel() );
        if ( model.RaidBossInstance.Status == RaidBossStatus.ALIVE )
        {
            Singleton<MVPStack>.Instance.Push( nextScene, StackBehaviour.History );
            SceneRouter.ToRaidBossPreBattle(model.RaidBossInstance, RaidBossPreBattleModel.FromStageComplete );
        }
        else
        {
            Singleton<MVPStack>.Instance.Push( nextScene );
        }
    }

    public void OnScout()
    {
        if( SceneRouter.HandlingRaidBossEventEnd (model.EventStatusEvent ) )
            return;

        // The first region of the event is used, or 0 when the event has no regions.
        int regionId = 0;

        EventStatus.EventSD contents = model.EventStatusEvent.GetContents<EventStatus.EventSD>();
        if ( contents != null && contents.Regions.Count > 0 )
        {
            regionId = contents.Regions[0].Id;
        }

        SceneRouter.ToStageListScene(regionId, hideRaidChest: true );
    }
}
