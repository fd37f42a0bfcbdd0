using BridaFen.MVP;
using UnityEngine;

/// <summary>
/// The header's back button: a click goes to alternateTarget's OnBackButton when one is set (a
/// scene that steps back inside itself), otherwise back to the scene below on the stack.
/// </summary>
public class BackButton : MonoBehaviour
{
	public GameObject alternateTarget;

	public void OnClick()
	{
		if (alternateTarget != null)
		{
			alternateTarget.SendMessage("OnBackButton", SendMessageOptions.DontRequireReceiver);
		}
		else if (Singleton<MVPStack>.Instance.Depth > 1)
		{
			Singleton<MVPStack>.Instance.Pop();
		}
	}
}
