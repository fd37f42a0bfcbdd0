using UnityEngine;
using BridaFen.SceneTransitionManager;

/// <summary>
/// Activates the Start Button when the transition completes
/// </summary>
public class TransitionOpenComplete : MonoBehaviour {
	public GameObject button;

	void OnTransitionComplete() {
		// An unassigned button is skipped, so the transition still completes without one.
		if (button)
		{
			button.SetActive(true);
		}
	}
}
