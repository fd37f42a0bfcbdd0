using DeepLink;
using UnityEngine;

/// <summary>
/// Hands a deep link that opened the game on to Adjust, through the platform's plug-in (Android
/// only; elsewhere there is nothing to hand on).
/// </summary>
public static class BB2DeepLink
{
	public static void CheckAndNotifyAdjust()
	{
		if (Application.platform == RuntimePlatform.Android && !Application.isEditor)
		{
			IDeepLink deepLink = new DeepLinkAndroid();
			deepLink.CheckAndNotifyAdjust();
		}
	}
}
