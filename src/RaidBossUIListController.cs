/*
 * Shows the claimable and total raid boss counts on a button and opens the raid boss list scene
 * when clicked.
 */
using BridaFen.Common;
using BridaFen.MVP;
using BridaFen.Supernova.Client;
using UnityEngine;
using UnityEngine.UI;

public class RaidBossUIListController : MonoBehaviour
{

  [SerializeField] private Text claimableText;
  [SerializeField] private Text listText;
  [SerializeField] private GameObject listBg;

  [SerializeField] private bool hideIfZero = false;
  [SerializeField] private bool replaceWithHome = false;

  public void Configure(RaidBossSync rbSync) {
    if (claimableText != null) {
      claimableText.text = string.Format(BBLocalization.Get("raid_boss_claimable_text"), rbSync.GetClaimableRaidCount());
    }
    var bossListCount = rbSync.RaidBossList != null ? rbSync.RaidBossList.Count : 0;
    if (listText != null) {
      // Counts above 99 are capped: 5 shows x5, 100 shows +99. With hideIfZero set, a count of 0
      // hides both the text and the background.
      listText.text = bossListCount <= 99 ? string.Format("x{0}", bossListCount) : "+99";
      listText.gameObject.SetActive(!hideIfZero || bossListCount > 0);
    }
    if (listBg != null) {
      listBg.SetActive(!hideIfZero || bossListCount > 0);
    }
  }

  public void OnClick() {
    if (SceneRouter.HandlingRaidBossEventEnd(EventStatus.GetCurrentRaidEvent())) return;
    // Replacing the stack with Home first leaves Home beneath the list scene. The early return
    // above hands control to event-end handling instead.
    if (replaceWithHome) {
      Singleton<MVPStack>.Instance.Push(new Scene(SceneName.HomeScene), StackBehaviour.ReplaceAll | StackBehaviour.History | StackBehaviour.DontPop);
    }
    var sceneModel = new RaidBossListSceneModel();
    Singleton<MVPStack>.Instance.Push(new Scene(SceneName.RaidBossListScene,sceneModel));
  }
}
