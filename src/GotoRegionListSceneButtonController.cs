/*
 * While the gamer is in a stage, a click only shows the in-progress popup. Otherwise
 * RegionListHelper opens the region list, with the serialized flag choosing events, and gets a
 * fallback that logs an error and replaces the scene with RegionListScene.
 */
using System.Diagnostics;
using BridaFen.Supernova.Client;
using UnityEngine;

public class GotoRegionListSceneButtonController : MonoBehaviour {
	[SerializeField] private bool _isGotoEvents = false;

	private void OnClick()
	{
		// コアクエ中はエラーメッセージを表示して遷移させない
        if (ModelManager.Instance.Get<Gamer>().IsInStage)
        {
            SceneRouter.ShowStageInProgressPopup();
        }
        else
        {
            RegionListHelper.GotoRegionListWithEventCheck(_isGotoEvents,
                () =>
                {
                    Trace.TraceError("GotoRegionListSceneButtonController: RegionListScene requested, but no events are active");
                    BridaFen.SceneTransitionManager.SceneTransitionManager
                        .ReplaceScene(SceneRegistry.Scene.RegionListScene, null);
                });
        }
    }
}
