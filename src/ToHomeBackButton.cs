using BridaFen.MVP;
using UnityEngine;

/// <summary>
/// The header's back button on top-level screens: while enabled, a click goes back to the home
/// screen (the stack is replaced).
/// </summary>
public class ToHomeBackButton : MonoBehaviour
{
	public void OnClick()
	{
		if (enabled)
		{
			Singleton<MVPStack>.Instance.Push(new Scene(SceneName.HomeScene), StackBehaviour.ReplaceAll);
		}
	}
}
