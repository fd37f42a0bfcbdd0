// The scenes' content stands in for scene files, which are not written: scene name → the
// controller component that the scene holds. Only scenes whose controller is in the build.
using System;
using UnityEngine;

public static class SceneTable
{
	public static void Register()
	{
		Engine.Scenes.Clear();
		Add("SplashScene", typeof(SplashSceneController));
		Add("StandardPopupScene", typeof(BridaFen.SceneTransitionManager.StandardPopupController));
		Add("LoginScene", typeof(LoginSceneController));
		Add("HomeScene");
		Add("TournamentBracketScene", typeof(TournamentBracketSceneController));
	}

	static void Add(string scene, params Type[] controllers)
	{
		Engine.Scenes[scene] = controllers;
	}
}
