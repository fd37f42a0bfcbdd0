/*
 * A click goes to a region's stage list when a positive region id is set, and otherwise to the
 * region list with the event flag taken from EventStatus. Both paths refuse to navigate while the
 * gamer is in a stage. The stage-list route runs as a nested coroutine on this component. If it
 * fails, the callback either shows the event-locked prompt or falls back to the region list.
 */
using System.Collections;
using System.Diagnostics;
using BridaFen.Supernova.Client;
using UnityEngine;

public class GotoStageListSceneButtonController : MonoBehaviour {
    [SerializeField] private int _regionId;
    
    private void OnClick()
    {
        if (_regionId > 0)
        {
            StartCoroutine(NavigateToStageListScene(_regionId));
        }
        else
        {
            NavigateToRegionListScene(EventStatus.IsEventRegion(_regionId));
        }
    }

    private IEnumerator NavigateToStageListScene(int regionId)
    {
        // コアクエ中はエラーメッセージを表示して遷移させない
        if (ModelManager.Instance.Get<Gamer>().IsInStage)
        {
            SceneRouter.ShowStageInProgressPopup();
            yield break;
        }

        // The outer coroutine ends right after starting this one and does not wait for it.
        StartCoroutine(RegionListHelper.GotoStageListWithEventCheck(Singleton<StartupManager>.Instance, regionId,
            () =>
            {
                var isEventRegion = EventStatus.IsEventRegion(regionId);

                // If the region is an event region, IsEventSDExist is true and events are disabled
                // for the gamer, a yes/no prompt is shown and no navigation happens.
                if (isEventRegion && RegionListHelper.IsEventSDExist && !EventStatus.IsEventsEnabledForGamer)
                {
                    RegionListHelper.ShowEventLockedPopupYesNo();
                    return;
                }

                Trace.TraceError("GotoStageSceneButtonController: StageListScene requested, but RegionId is invalid");

                NavigateToRegionListScene(isEventRegion);
            }));
    }

    private void NavigateToRegionListScene(bool isEvent)
    {
        // コアクエ中はエラーメッセージを表示して遷移させない
        if (ModelManager.Instance.Get<Gamer>().IsInStage)
        {
            SceneRouter.ShowStageInProgressPopup();
        }
        else
        {
            RegionListHelper.GotoRegionListWithEventCheck(isEvent,
                () =>
                {
                    // If event-aware navigation fails, it is retried once with events off and no
                    // further fallback.
                    RegionListHelper.GotoRegionListWithEventCheck(false, null);
                });
        }
    }
}
