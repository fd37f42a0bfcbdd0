using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Turns the UI's event system off while a scene loads or a popup opens, so that no input reaches
/// a screen that is changing.
/// </summary>
public class InputBlocker : Singleton<InputBlocker>
{
	private bool sceneLoading;
	private bool popupBlocking;

	public bool IsBlocking
	{
		get { return sceneLoading || popupBlocking; }
	}

	public void SetEventSystemEnabled(bool enabled, string reason)
	{
		Log.Debug("InputBlocker: input {0} ({1})", enabled ? "on" : "off", reason);
		popupBlocking = !enabled;
		Apply();
	}

	public void PopupSetEventSystemEnabled(bool enabled)
	{
		popupBlocking = !enabled;
		Apply();
	}

	public void OnSceneLoadingStatusChanged(bool isLoading)
	{
		sceneLoading = isLoading;
		Apply();
	}

	private void Apply()
	{
		if (EventSystem.current != null)
		{
			EventSystem.current.enabled = !IsBlocking;
		}
	}
}
