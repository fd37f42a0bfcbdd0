/*
 * Calls SceneTransitionManager.PushScene with the Inspector-set scene and a null second argument
 * whenever OnClick runs.
 */
using UnityEngine;

namespace BridaFen.SceneTransitionManager {
    public class GotoSceneButtonController : MonoBehaviour {
        public SceneRegistry.Scene scene;

        private void OnClick() {
			SceneTransitionManager.PushScene(scene, null);
		}
	}
}
