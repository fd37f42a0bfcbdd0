// The scenes' content stands in for scene files, which are not written: scene name → the
// controller component that the scene holds. Only scenes whose controller is in the build.
using System;
using UnityEngine;

public static class SceneTable
{
	public static void Register()
	{
		Engine.Scenes.Clear();
		Add("BattleScene", typeof(BattleSceneController), typeof(BoostEffectController));
		Add("BundleDetailPopupScene", typeof(BundleDetailPopupController));
		Add("ContinuePopupScene", typeof(ContinuePopupController));
		Add("CurrencyPopupScene", typeof(CurrencyPopupController));
		Add("EventCutinPopupScene", typeof(EventCutinPopupController));
		Add("GoldShopPopupScene", typeof(GoldShopController));
		Add("GooglePlaySettingsScene", typeof(GooglePlaySettingsSceneController));
		Add("GuidanceListScene", typeof(GuidanceListSceneController));
		Add("GuidancePopupScene", typeof(GuidancePopupController));
		Add("HomeScene");
		Add("LoginScene", typeof(LoginSceneController));
		Add("RateAppPopupScene", typeof(RateAppPopupController));
		Add("SettingsScene", typeof(SettingsSceneController));
		Add("SimpleInputPopupScene", typeof(SimpleInputPopupController));
		Add("SplashScene", typeof(SplashSceneController));
		Add("StageAbilityPopupScene", typeof(StageAbilityPopupSceneCotroller));
		Add("StageScene", typeof(StageSceneController));
		Add("StandardPopupScene", typeof(BridaFen.SceneTransitionManager.StandardPopupController));
		Add("TournamentBracketScene", typeof(TournamentBracketSceneController));
		Add("WebViewPopupScene", typeof(WebViewPopupController));
	}

	static void Add(string scene, params Type[] controllers)
	{
		Engine.Scenes[scene] = controllers;
	}
}
