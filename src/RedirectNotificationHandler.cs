/*
 * Redirects the player when a notification is tapped. It force-exits the current stack item,
 * resets the stack to the home scene, then routes to the destination in its RedirectParams.
 */
using UnityEngine;
using BridaFen.MVP;
using BridaFen.InGameNotification;
using BridaFen.Supernova.Client;

public class RedirectNotificationHandler: INotificationHandler
{
	private RedirectParams _redirectParams;
	
	public RedirectNotificationHandler(RedirectParams redirecParams)
	{
		_redirectParams = redirecParams;
	}
	
	public void OnNotificationTriggered()
	{
		// With null params, triggering does nothing.
		if (_redirectParams != null)
		{
			BridaFen.MVP.StackItem currentSceneStackItem = MVPStack.Instance.Peek();
			if (currentSceneStackItem != null){
				currentSceneStackItem.OnForceExit();
			}
			MVPStack.Instance.Push(new Scene(SceneName.HomeScene), StackBehaviour.ReplaceAll | StackBehaviour.History | StackBehaviour.DontPop, null);
			SceneRouter.RedirectToScene(_redirectParams);	
		}
	}

}
