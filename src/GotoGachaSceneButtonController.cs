/*
 * A click routes to a specific gacha when a positive id is set, and otherwise replaces the current
 * scene with the gacha list. The routing coroutine runs on this component and gets a fallback that
 * logs an error and also replaces the scene with the gacha list.
 */
using System.Diagnostics;
using UnityEngine;

public class GotoGachaSceneButtonController : MonoBehaviour
{
    [SerializeField] private int _gachaId;

    private void OnClick()
    {
        // Zero or negative ids skip routing; for example, 0 goes straight to GachaListScene.
        if (_gachaId > 0)
        {
            NavigateToGachaScene(_gachaId);
        }
        else
        {
            BridaFen.SceneTransitionManager.SceneTransitionManager.ReplaceScene(SceneRegistry.Scene.GachaListScene, null);
        }
    }

    private void NavigateToGachaScene(int gachaId)
    {
        System.Action routeFailedCallback = () =>
            {
                Trace.TraceError("GotoGachaSceneButtonController: GachaScene requested, but GachId is invalid");

                BridaFen.SceneTransitionManager.SceneTransitionManager
                    .ReplaceScene(SceneRegistry.Scene.GachaListScene, null);
            };

        // The id is checked again, so a direct call with a non-positive value still ends on the
        // list through the fallback.
        if (gachaId > 0)
        {
            StartCoroutine(SceneRouter.ToGachaListScene(gachaId, BridaFen.MVP.StackBehaviour.Replace, false, routeFailedCallback));
        }
        else
        {
            routeFailedCallback();
        }
    }
}
