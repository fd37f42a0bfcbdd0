/*
 * Popup model whose constructor only selects the debug popup scene.
 */
using UnityEngine;
using ThriftMasterData;
using BridaFen.SceneTransitionManager;
using BridaFen.MVP;

public class DebugPopupModel : PopupModel {

    public DebugPopupModel ()
    {
        scene = SceneName.DebugPopupScene;
    }
}
