/*
 * Polls the raid boss list while the current raid boss event is live, at most once per configured
 * interval, in a coroutine that Init starts. isRefreshing marks a request in flight, and
 * WaitForRefresh lets other coroutines wait on it. A RaidBossNotAvailable failure ends polling and
 * shows the event-end popup.
 */
using System.Collections;
using BridaFen.Common;
using BridaFen.MVP;
using BridaFen.Supernova.Client;
using UnityEngine;
using ThriftMasterData;

public class RaidBossRefreshController : MonoBehaviour
{
  private EventStatus eventStatus;
  private int interval;
  private bool coroutineStarted;
  private YieldInstruction waitHalfSecond;
  private bool isRefreshing;
  /// <summary>
  /// Static, so the interval is shared across instances: a new controller waits until the interval
  /// has passed since any instance's last refresh.
  /// </summary>
  private static int lastRefreshTime;

  void Awake()
  {
    interval = KeyValue.GetIntValue("raid_boss_refresh_interval", 15);
    waitHalfSecond = new WaitForSeconds(0.5f);
    isRefreshing = false;
  }

  public void Init() {
    eventStatus = SuperNovaModelManager.Instance.Get<EventStatus>();
    // Later calls only refresh eventStatus. The coroutine starts once and, after it stops, is
    // never restarted on this component.
    if(coroutineStarted) {
      return;
    }
    StartCoroutine(RefreshCoroutine());
  }

  private IEnumerator RefreshCoroutine()
  {
    coroutineStarted = true;
    var stop = false;
    while (true) {
      if (ShouldRefresh()) {
        isRefreshing = true;
        Singleton<BBRequest>.Instance.Get<SupernovaResponseData<RaidBossListResponse>>("/raidboss/list", delegate (SupernovaResponseData<RaidBossListResponse> response) {
          stop = !response.Success && response.ErrorCode == (int)ErrorCode.RaidBossNotAvailable;
          isRefreshing = false;
        }, false);
        while(isRefreshing) {
          yield return null;
        }
        // Stamped after the response arrives, so the interval counts from the response. With an
        // interval of 15 and a last refresh at 1000, the next refresh comes at 1016, since the
        // test is strictly greater.
        lastRefreshTime = ServerTime.CurrentServerUnixTime;
      }
      else {
        yield return waitHalfSecond;
      }
      if(stop) {
        SceneRouter.ShowRaidBossEventEndPopup();
        yield break;
      }
    }
  }

  private bool ShouldRefresh ()
  {
    if (eventStatus == null)
    {
      Log.Warning("RaidBossRefreshController.ShouldRefresh: eventStatus is null");
      return false;
    }
    var rbEvent = eventStatus.GetCurrentRaidBossEvent();
    if (rbEvent == null) {
      Log.Warning("RaidBossRefreshController.ShouldRefresh: not rbEvent found");
      return false;
    }
    var shouldRefresh = rbEvent.IsLive && (ServerTime.CurrentServerUnixTime - lastRefreshTime) > interval;
    return shouldRefresh;
  }

  public IEnumerator WaitForRefresh(System.Action onRefresh = null) {
    while(isRefreshing) {
      yield return null;
    }
    if(onRefresh != null) {
      onRefresh();
    }
  }

  public void RemoveRBInstance(params string[] rbIds) {
    var rbSync = new RaidBossSync();
    // Copies the list into a new RaidBossSync instead of editing the stored one; only RaidBossList
    // is carried over, and ids not present are ignored.
    rbSync.RaidBossList = new System.Collections.Generic.Dictionary<string, RaidBossInstance>(SuperNovaModelManager.Instance.Get<RaidBossSync>().RaidBossList);
    foreach(var rbId in rbIds) {
      rbSync.RaidBossList.Remove(rbId);
    }
    SuperNovaModelManager.Instance.Set(rbSync);
  }
}
