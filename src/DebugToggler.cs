/*
 * Shows or hides its own GameObject at start according to AppConfig.enableDebug, and opens the
 * debug popup when DebugPopup is called.
 */
using UnityEngine;
using ThriftMasterData;

using BridaFen.Supernova.Client;
using BridaFen.SceneTransitionManager;

public class DebugToggler : MonoBehaviour {
	private const bool ForceDisable = false;

	// Use this for initialization
	void Start () {
		var enable = AppConfig.enableDebug;
		this.gameObject.SetActive(enable);
	}

	public void DebugPopup() {
		PopupManager.Show(new DebugPopupModel());
	}
}
