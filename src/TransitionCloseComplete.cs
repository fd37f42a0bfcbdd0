using UnityEngine;
using BridaFen.SceneTransitionManager;

/// <summary>
/// Changes level once the transition completes
/// </summary>
public class TransitionCloseComplete : MonoBehaviour {
	void OnTransitionStart() {
	}

	/// <summary>
	/// Loads the scene by name, so that scene must be in the build settings.
	/// </summary>
	void OnTransitionComplete() {
		Application.LoadLevel("Demo (Change Scene)");
	}
}
