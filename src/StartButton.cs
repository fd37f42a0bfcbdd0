/*
 * Draws an IMGUI "Start" button centred near the bottom of the screen. Pressing it activates the
 * assigned transition and hides the button for good; with no transition assigned it stays and does
 * nothing.
 */
using UnityEngine;
using BridaFen.SceneTransitionManager;

public class StartButton : MonoBehaviour
{
	public EMTransition transition;
	private bool isButtonVisible = true;

	void Awake() {
	}
	
	void OnGUI() {
		if (!isButtonVisible)
		{
			return;
		}
		if (GUI.Button(new Rect(Screen.width / 2 - 80, Screen.height - 80, 160, 40), "Start"))
		{
			if (transition)
			{
				transition.gameObject.SetActive(true);
				isButtonVisible = false;
			}
		}
	}

}
