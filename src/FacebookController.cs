/*
 * Wraps the Facebook SDK login and logout in callback form. Login asks for the user_friends
 * permission and reports success or failure, and logout runs its callback whether or not anyone
 * was logged in.
 */
using UnityEngine;
using System;

using Facebook;


using BridaFen.SceneTransitionManager;

public class FacebookController {
	static public void Login(System.Action onComplete, System.Action onFailure)
	{
		FB.Login("user_friends", delegate(FBResult result) {
			// An error is shown in an OK popup before onFailure runs; no error but still not
			// logged in also ends in onFailure.
			if (result.Error != null) 
			{
				PopupManager.Show(StandardPopupDataModel.Ok("Error", result.Error));
				onFailure();
			}
			else
			{
				if (FB.IsLoggedIn)
				{
					onComplete();
				}
				else
				{
					onFailure();
				}				
			}
		});
	}

	static public void Logout(System.Action onComplete)
	{
		if (FB.IsLoggedIn)
		{
			FB.Logout();
		}
		onComplete();
	}
}
