using System.Linq;
using System.Reflection;
using BridaFen.SceneTransitionManager;
using BridaFen.Supernova.Client;
using UnityEngine;
using Xunit;

/// <summary>
/// The oldest screens' scene moves (SceneTransitionManager on the MVP stack) and the screens that
/// wait on them: persuade after a stage, the scene buttons, credits.
/// </summary>
public class SceneTransitionTests : GameServerTest
{
	static string User
	{
		get { return SELLEVAN.LCDSDK.GetAccessToken().Substring("lcd-local.".Length).Split('.')[0]; }
	}

	static T Field<T>(object target, string name)
	{
		return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
	}

	SupernovaResponseData<StageEventResponse> Post(string path, object body)
	{
		SupernovaResponseData<StageEventResponse> result = null;
		BBRequest.Instance.Post<SupernovaResponseData<StageEventResponse>>(path, body, r => result = r);
		Engine.Run(2000, () => result != null, 2);
		return result;
	}

	/// <summary>Stage 102 played to its goal on the server, then completed as its results' Next does.</summary>
	PersuadeController ClearStage102()
	{
		Post("/stage/init", new StageInitRequest(102, 1, Const.StageAltModeType.None, new object()));
		Post("/stage/move", "{\"tile_id\" : 4, \"unit_id\" : 1}");
		StageCompleteRedirect.CompleteStage(false);
		Engine.Run(3000, () => Object.FindObjectsOfType<PersuadeController>().Any(), 2);
		return Object.FindObjectsOfType<PersuadeController>().Single();
	}

	[Fact]
	public void ClearingAStageShowsItsCharactersPersuadedThenNextGoesOn()
	{
		LogInToHome();
		var persuade = ClearStage102();
		Engine.Run(5);

		persuade.OnPersuadeClick();
		Assert.False(persuade.nextButton.enabled);
		// Character 3 joins: its new-character cut-in shows and is tapped to its end before Next comes back.
		Engine.Run(3000, () => Object.FindObjectsOfType<EventCutinPopupController>().Any(c => c.StackItem != null), 2);
		Engine.Run(3000, () =>
		{
			foreach (var cutin in Object.FindObjectsOfType<EventCutinPopupController>())
				cutin.OnNext();
			return !Object.FindObjectsOfType<EventCutinPopupController>().Any();
		}, 2);
		Engine.Run(3000, () => Field<bool>(persuade, "persuadeComplete"), 2);
		// Character 3 joined (progress 100) and character 2 came 60% of the way.
		var player = server.Player(User);
		Assert.Equal(60, (int)player["persuade"]["2"]);
		Assert.Contains(((Newtonsoft.Json.Linq.JObject)player["gamer"]["characters"]).Properties(), c => (int)c.Value["characterId"] == 3);
		// The reply carried it to the client's roster.
		Assert.Equal(3, BridaFen.Common.SuperNovaModelManager.Instance.Get<Gamer>().Characters["3"].CharacterId);
		Assert.True(persuade.nextButton.enabled);

		// Next goes on as after any stage: 102 is the last stage, so home.
		persuade.OnPersuadeClick();
		Engine.Run(3000, () => Engine.LoadedScenes.Last() == "HomeScene", 2);
		Assert.Equal("HomeScene", BridaFen.MVP.MVPStack.Instance.Peek().StackItemName);
	}

	[Fact]
	public void ASecondClearGoesOnFromTheFirstsProgressAndAscendsTheCharacterAlreadyWon()
	{
		LogInToHome();
		ClearStage102();
		Engine.Run(3000, () => Engine.LoadedScenes.Last() == "PersuadeScene" && !BridaFen.MVP.MVPStack.Instance.IsLoading, 2);
		var second = ClearStage102Again();

		// Character 2 was 60% persuaded: 60 more make it join; character 3, won at the first
		// clear, ascends.
		Engine.Run(3000, () => Object.FindObjectsOfType<PersuadeController>().Any(c => Field<PersuadeSceneModel>(c, "completeSceneModel") == second), 2);
		var met = Field<PersuadeSceneModel>(Object.FindObjectsOfType<PersuadeController>().Single(), "completeSceneModel").Result.Characters;
		Assert.Equal(new[] { 60, 0 }, met.Select(c => c.ProgressBefore));
		Assert.Equal(new[] { "add", "ascension" }, met.Select(c => c.AddCharacterResult.Type));
		var roster = BridaFen.Common.SuperNovaModelManager.Instance.Get<Gamer>().Characters;
		Assert.Equal(0, roster["2"].Ascension);
		Assert.Equal(1, roster["3"].Ascension);
	}

	PersuadeSceneModel ClearStage102Again()
	{
		var first = BridaFen.MVP.MVPStack.Instance.Peek().Model;
		Post("/stage/init", new StageInitRequest(102, 1, Const.StageAltModeType.None, new object()));
		Post("/stage/move", "{\"tile_id\" : 4, \"unit_id\" : 1}");
		StageCompleteRedirect.CompleteStage(false);
		Engine.Run(3000, () => BridaFen.MVP.MVPStack.Instance.Peek().Model != first && BridaFen.MVP.MVPStack.Instance.Peek().Model is PersuadeSceneModel, 2);
		return (PersuadeSceneModel)BridaFen.MVP.MVPStack.Instance.Peek().Model;
	}

	[Fact]
	public void GotoSceneButtonPushesItsSceneOverTheCurrentOne()
	{
		LogInToHome();
		var button = new GameObject("settings_button").AddComponent<GotoSceneButtonController>();
		button.scene = SceneRegistry.Scene.SettingsScene;
		button.SendMessage("OnClick");
		Engine.Run(3000, () => Engine.LoadedScenes.Contains("SettingsScene"), 2);
		Assert.Equal("SettingsScene", BridaFen.MVP.MVPStack.Instance.Peek().StackItemName);

		// The home scene stayed beneath: back returns to it.
		SceneTransitionManager.PopScene();
		Engine.Run(3000, () => Engine.LoadedScenes.Last() == "HomeScene", 2);
		Assert.Equal(1, BridaFen.MVP.MVPStack.Instance.Depth);
	}

	[Fact]
	public void CreditsFromTheMoreMenuReplaceTheSceneAndBackOffersToQuit()
	{
		LogInToHome();
		// A player past the tutorial (back input is ignored during it).
		foreach (TutorialController.Step step in System.Enum.GetValues(typeof(TutorialController.Step)))
		{
			TutorialController.Instance.CompleteStep(step);
		}
		new GameObject("more_menu").AddComponent<MoreMenuController>().OnCreditClick();
		Engine.Run(3000, () => Object.FindObjectsOfType<CreditsSceneController>().Any(), 2);
		var credits = Object.FindObjectsOfType<CreditsSceneController>().Single();
		Assert.Equal(1, BridaFen.MVP.MVPStack.Instance.Depth);

		// Nothing is beneath the credits, so back asks whether to quit the game.
		credits.OnBackButton();
		Engine.Run(3000, () => Object.FindObjectsOfType<StandardPopupController>().Any(p => p.StackItem != null), 2);
		var popup = Object.FindObjectsOfType<StandardPopupController>().Single(p => p.StackItem != null);
		Assert.Equal(Localization.instance.Get("ui_really_quit"), ((StandardPopupDataModel)popup.StackItem.Model).message);
		popup.OnRightButton();
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void EventsButtonWithoutALiveEventReplacesTheSceneWithThePlainRegionList()
	{
		LogInToHome();
		// A later sync's event status: the guild stage's story event has ended.
		foreach (var evt in BridaFen.Common.SuperNovaModelManager.Instance.Get<EventStatus>().Events.Where(e => e.Type == EventStatus.EventType.SD))
		{
			evt.IsActive = false;
		}
		var button = new GameObject("events_button").AddComponent<GotoRegionListSceneButtonController>();
		CampaignTests.Set(button, "_isGotoEvents", true);
		button.SendMessage("OnClick");

		Engine.Run(3000, () => Object.FindObjectsOfType<RegionListSceneController>().Any(v => v.StackItem != null), 2);
		// An MVP view in a scene the older manager opened gets its default model; home was replaced.
		var regions = (RegionListSceneModel)BridaFen.MVP.MVPStack.Instance.Peek().Model;
		Assert.Equal(RegionListSceneModel.RegionListState.Normal, regions.State);
		Assert.Equal(1, BridaFen.MVP.MVPStack.Instance.Depth);

		// The bottom scene is never popped.
		SceneTransitionManager.PopScene();
		Assert.Equal(1, BridaFen.MVP.MVPStack.Instance.Depth);
	}

	[Fact]
	public void APreTransitionHookRunsBeforeTheNextMoveUnlessUnregistered()
	{
		LogInToHome();
		int saved = 0, dropped = 0;
		SceneTransitionManager.RegisterPreTransitionHook(Count(() => saved++));
		var droppedHook = Count(() => dropped++);
		SceneTransitionManager.RegisterPreTransitionHook(droppedHook);
		SceneTransitionManager.UnregisterPreTransitionHook(droppedHook);

		SceneTransitionManager.PushToScene(SceneRegistry.Scene.SettingsScene, null, true);
		Engine.Run(3000, () => Engine.LoadedScenes.Last() == "SettingsScene" && !SceneTransitionManager.IsTransitioning(), 2);
		Assert.Equal(1, saved);
		Assert.Equal(0, dropped);
		Assert.Equal(2, BridaFen.MVP.MVPStack.Instance.Depth);

		// A hook runs once: going back does not run it again.
		SceneTransitionManager.PopScene();
		Engine.Run(3000, () => Engine.LoadedScenes.Last() == "HomeScene", 2);
		Assert.Equal(1, saved);
	}

	[Fact]
	public void ReplacingAfterClearingTheHistoryLeavesNothingToGoBackTo()
	{
		LogInToHome();
		SceneTransitionManager.PushScene(SceneRegistry.Scene.SettingsScene, null);
		Engine.Run(3000, () => Engine.LoadedScenes.Last() == "SettingsScene", 2);
		Assert.Equal(2, BridaFen.MVP.MVPStack.Instance.Depth);

		// As SquadManager returns to the squad from its own flow.
		SceneTransitionManager.ClearHistory();
		SceneTransitionManager.ReplaceScene(SceneRegistry.Scene.RegionListScene, null);
		Engine.Run(3000, () => Object.FindObjectsOfType<RegionListSceneController>().Any(v => v.StackItem != null), 2);
		Assert.Equal(1, BridaFen.MVP.MVPStack.Instance.Depth);
		Assert.Equal("RegionListScene", BridaFen.MVP.MVPStack.Instance.Peek().StackItemName);
	}

	static System.Collections.IEnumerator Count(System.Action count)
	{
		count();
		yield break;
	}
}
