/*
 * Boots from the splash scene and checks that, once a sign-in access token exists, only the login
 * scene is loaded on top of it and the MVP stack holds it alone.
 */
using System.Linq;
using BridaFen.MVP;
using UnityEngine;
using Xunit;

public class BootTests
{
	[Fact]
	public void SplashWaitsForTheSignInTokenThenPushesLoginScene()
	{
		Program.Start("SplashScene");
		Engine.Run(2000, () => Engine.LoadedScenes.Contains("LoginScene"), 2);

		Assert.Equal(new[] { "SplashScene", "LoginScene" }, Engine.LoadedScenes.ToArray());
		Assert.Equal(SceneName.LoginScene, Singleton<MVPStack>.Instance.CurrentScene);
		Assert.Equal(1, Singleton<MVPStack>.Instance.Depth);
		Assert.False(string.IsNullOrEmpty(SELLEVAN.LCDSDK.GetAccessToken()));
	}
}
