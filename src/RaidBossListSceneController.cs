/*
 * Shows the player's raid bosses in a sorted table and keeps it current. UpdateUI runs once at
 * start and again whenever the RaidBossSync model changes. Each update rebuilds the list and sets
 * the empty-state, scout, remove-all and reward-all controls from it. Attack, scout and every
 * server-bound action first check whether the raid event has ended. Server-bound actions show a
 * loading popup, wait on RaidBossRefreshController, then call the scene model. Instances are
 * dropped from the refresh controller only in callbacks that run after the reward or remove flow
 * completes.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using BridaFen.MVP;
using BridaFen.Common;

public class RaidBossListSceneController : SceneController<RaidBossListSceneModel>
{
    [SerializeField] private RaidBossListItem _cellPrefab;
    [SerializeField] private UITableView         _tableView;
    [SerializeField] private Canvas              _tableViewCanvas;
    [SerializeField] private GameObject _emptyListContainer;
    [SerializeField] private GameObject _scoutButton;
    [SerializeField] private BBButton   _removeAllButton;
    [SerializeField] private BBButton   _rewardAllButton;

    private EventStatus.Event        currentEvent;
    private List<RaidBossInstance> raidBossList;
    private RaidBossRefreshController _rbRefreshController;

    private int currentRegionId;

    public override void Awake()
    {
        base.Awake();
        // The refresh controller must sit on the same GameObject. Init is called on it in
        // OnInitialized, and every claim and remove handler waits on its WaitForRefresh.
        _rbRefreshController = GetComponent<RaidBossRefreshController>();
    }

    public override void OnInitialized()
    {
        Singleton<SoundManager>.Instance.PlayMusic(SoundManager.BGM.Home);

        var eventStatus = SuperNovaModelManager.Instance.Get<EventStatus>();
        // This can be null. UpdateUI tolerates a null event when picking the scout region.
        currentEvent    = eventStatus.GetCurrentRaidBossEvent();
        base.OnInitialized();

        _rbRefreshController.Init();
        var raidBossSync = SuperNovaModelManager.Instance.Get<RaidBossSync>();
        // The first call fills the table straight away. The coroutine then calls UpdateUI again
        // with each changed RaidBossSync.
        UpdateUI( raidBossSync );
        StartCoroutine( ( SuperNovaModelManager.Instance as BB2SupernovaModelHandler ).OnChange<RaidBossSync>( 0.1f, UpdateUI ) );
        Reporting.RaidBossFoundStageId = 0;
    }

    private void UpdateUI(RaidBossSync rbSync)
    {
        // Copying the values into a new list means sorting cannot reorder the sync dictionary. The
        // remove handlers later search this snapshot, so they see the list as of the last update.
        raidBossList = new List<RaidBossInstance>( rbSync.RaidBossList.Values );
        raidBossList.Sort( SortList );

        bool listIsEmpty = ( raidBossList.Count == 0 );
        _emptyListContainer.SetActive( listIsEmpty );
        _tableViewCanvas.enabled = !listIsEmpty;
        // Remove-all is enabled only if at least one boss is EXPIRED, and reward-all only if at
        // least one is DEFEATED. These updates are also the only place the two buttons become
        // interactable again after their click handlers disable them.
        _removeAllButton.interactable = !listIsEmpty && raidBossList.Exists( r => r.Status == RaidBossStatus.EXPIRED );
        _rewardAllButton.interactable = !listIsEmpty && raidBossList.Exists( r => r.Status == RaidBossStatus.DEFEATED );
        if ( !listIsEmpty )
        {
            // A fresh data source is built on every update so the table shows the newly sorted
            // list and routes cell actions to these handlers.
            _tableView.DataSource = new RaidBossListDataSource( raidBossList, _cellPrefab.gameObject, OnAttack, OnDetail, OnReward, OnRemove );
        }
        else
        {
            // The scout region is recomputed only while the list is empty. It is the first region
            // of the current event, or 0 when there is no event or no region, and a value of 0
            // hides the scout button.
            currentRegionId = 0;
            if ( currentEvent != null )
            {
                var contents = currentEvent.GetContents<EventStatus.EventSD>();
                if ( contents != null && contents.Regions.Count > 0 )
                {
                    currentRegionId = contents.Regions[0].Id;
                }
            }
            _scoutButton.SetActive( currentRegionId > 0 );
        }
    }

    /// <summary>
    /// This comparison is used by List.Sort. For two ALIVE bosses, the one that expires sooner
    /// comes first; for example, ExpireAt values of 100 and 250 return -150, so a sorts first.
    /// Equal expiry falls back to the lower DisplayLevel. Every other pair is ordered by the
    /// numeric values of RaidBossStatus, so an ALIVE boss and a non-ALIVE one are compared only by
    /// status.
    /// </summary>
    private int SortList( RaidBossInstance a, RaidBossInstance b )
    {
        var aStatus = a.Status;
        var bStatus = b.Status;
        if ( aStatus == RaidBossStatus.ALIVE && bStatus == RaidBossStatus.ALIVE )
        {
            if ( a.ExpireAt != b.ExpireAt )
            {
                return a.ExpireAt - b.ExpireAt;
            }
            return a.raidDM.DisplayLevel - b.raidDM.DisplayLevel;
        }
        return aStatus - bStatus;
    }

    private void OnAttack(RaidBossInstance rb)
    {
        // This stops here if HandlingRaidBossEventEnd reports the event has ended. The same guard
        // runs before every navigation or server call in this class.
        if( SceneRouter.HandlingRaidBossEventEnd (currentEvent ) )
            return;

        SceneRouter.ToRaidBossPreBattle(rb, false);
    }

    private void OnDetail(RaidBossInstance rb)
    {
        SceneRouter.ToRaidBossDetail(rb);
    }

    private void OnReward(RaidBossInstance rb)
    {
        // Only a DEFEATED boss needs a server claim. For any other status, the rewards scene opens
        // with just the instance and no claim response.
        if (rb.Status == RaidBossStatus.DEFEATED)
        {
            object loadingVM = LoadingPopupManager.Show(hintType: LoadingViewModel.HintType.None);
            StartCoroutine( _rbRefreshController.WaitForRefresh(
                onRefresh: delegate { 
                    // The loading popup has to be hidden here because the model, which otherwise
                    // hides it, is never called on this path.
                    if( SceneRouter.HandlingRaidBossEventEnd (currentEvent ) )
                    {
                        LoadingPopupManager.Hide (loadingVM ); 
                        return;
                    }
                    model.OnClaim(loadingVM, rb, currentEvent.Id, delegate(RaidBossClaimResponse response)
                        {
                        // The instance is removed from the refresh controller only in the callback
                        // handed to the rewards scene.
                        SceneRouter.ToRaidBossRewards(rb, response, delegate { _rbRefreshController.RemoveRBInstance( rb.Id ); } );
                    });
                }
            ));
        }
        else
        {
            SceneRouter.ToRaidBossRewards(rb);
        }
    }

    private void OnRemove(RaidBossInstance rb)
    {
        object loadingVM = LoadingPopupManager.Show(hintType: LoadingViewModel.HintType.None);
        StartCoroutine( _rbRefreshController.WaitForRefresh(
            onRefresh: delegate {
                 if( SceneRouter.HandlingRaidBossEventEnd (currentEvent ) )
                 {
                    LoadingPopupManager.Hide (loadingVM );
                    return;
                 }
                // The boss is looked up again by Id in the current snapshot, because the list may
                // have been rebuilt while waiting for the refresh. If it is gone, rb2 is null and
                // model.OnRemove just hides the loading popup.
                RaidBossInstance rb2 = raidBossList.Find( r => r.Id == rb.Id );
                model.OnRemove(loadingVM, rb2, currentEvent.Id, delegate(RaidBossClaimResponse response)
                    {
                    Action removeCb = delegate
                        {
                        _rbRefreshController.RemoveRBInstance( rb2.Id );
                    };
                    // Empty rewards mean nothing was claimed during the remove, so the boss is
                    // dropped immediately. Otherwise a popup says the boss had been defeated, and
                    // removal waits until the rewards scene finishes.
                    if (response.rewards.Length == 0)
                        {
                        removeCb();
                        }
                        else
                        {
                        var popupTitle = BBLocalization.Get("raidboss_remove_but_claimed_title", "Lucky");
                        var popupMessage = BBLocalization.Get("raidboss_remove_but_claimed_message_singular", "This boss was defeated. You can claim its rewards.");
                            var popupModel = StandardPopupDataModel.Ok(popupTitle, popupMessage, delegate
                            {
                            SceneRouter.ToRaidBossRewards(rb2, response, removeCb);
                        });
                            Singleton<MVPStack>.Instance.Push(new Popup(popupModel, popupModel.scene, true));
                        }
                    });
            }
        )
        );
    }

    public void OnRemoveAllClick()
    {
        // Disabling the button blocks repeat taps while the request is in flight. Only a later
        // UpdateUI enables it again.
        _removeAllButton.interactable = false;
        object loadingVM = LoadingPopupManager.Show(hintType: LoadingViewModel.HintType.None);
        StartCoroutine( _rbRefreshController.WaitForRefresh(
            onRefresh: delegate {
                 if( SceneRouter.HandlingRaidBossEventEnd (currentEvent ) )
                 {
                    LoadingPopupManager.Hide (loadingVM );
                    return;
                 }
                // Expired bosses are collected after the refresh, so the selection reflects the
                // latest sync. If the list is empty, the model hides the loading popup and returns
                // without a request.
                List<RaidBossInstance> rbInstances = raidBossList.FindAll( r => r.Status == RaidBossStatus.EXPIRED );
                model.OnRemoveAll(loadingVM, rbInstances, currentEvent.Id, delegate(RaidBossClaimResponse response)
                    {
                    Action removeCb = delegate
                        {
                        _rbRefreshController.RemoveRBInstance( rbInstances.Select( r => r.Id ).ToArray() );
                    };
                    if (response.rewards.Length == 0)
                        {
                        removeCb();
                        }
                        else
                        {
                        var popupTitle = BBLocalization.Get("raidboss_remove_but_claimed_title", "Lucky");
                        var popupMessage = BBLocalization.Get("raidboss_remove_but_claimed_message", "Some of these bosses were defeated. You can claim some rewards.");
                            var popupModel = StandardPopupDataModel.Ok(popupTitle, popupMessage, delegate
                            {
                            // A null instance is passed because the rewards cover several bosses.
                            SceneRouter.ToRaidBossRewards(null, response, removeCb);
                        });
                            Singleton<MVPStack>.Instance.Push(new Popup(popupModel, popupModel.scene, true));
                        }
                    });
            }
        ));
    }

    public void OnRewardAllClick()
    {
        _rewardAllButton.interactable = false;
        object loadingVM = LoadingPopupManager.Show(hintType: LoadingViewModel.HintType.None);
        StartCoroutine( _rbRefreshController.WaitForRefresh(
            onRefresh:delegate {
                 if( SceneRouter.HandlingRaidBossEventEnd (currentEvent ) )
                 {
                    LoadingPopupManager.Hide (loadingVM );
                    return;
                 } 
                // The defeated bosses are gathered after the refresh. The rewards scene is always
                // opened with the combined response.
                List<RaidBossInstance> rbInstances = raidBossList.FindAll( r => r.Status == RaidBossStatus.DEFEATED );
                model.OnClaimAll(loadingVM, rbInstances, currentEvent.Id, delegate(RaidBossClaimResponse response)
                    {
                    SceneRouter.ToRaidBossRewards(null, response, delegate
                        {
                        _rbRefreshController.RemoveRBInstance( rbInstances.Select( r => r.Id ).ToArray() );
                    });
                });
        })
        );
    }

    public void OnScoutClick()
    {
        if( SceneRouter.HandlingRaidBossEventEnd (currentEvent ) )
            return;

        // currentRegionId is still 0 unless an empty-list update found an event region. Since the
        // scout button is shown only when that value is positive, a visible button always has a
        // region.
        SceneRouter.ToStageListScene(currentRegionId, hideRaidChest: true );
    }
}
