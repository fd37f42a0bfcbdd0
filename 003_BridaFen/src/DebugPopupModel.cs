using UnityEngine;
using ThriftMasterData;
using BridaFen.SceneTransitionManager;

/// <summary>
/// Popup model that opens the debug popup scene.
/// </summary>
public class DebugPopupModel : PopupController.Model {

    public DebugPopupModel ()
    {
        scene = SceneRegistry.Scene.DebugPopupScene;
    }
}
