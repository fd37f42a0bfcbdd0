using System.Linq;
using BridaFen.SceneTransitionManager;
using UnityEngine;
using Xunit;

/// <summary>
/// The oldest screens' scene moves (SceneTransitionManager on the MVP stack) and the screens that
/// wait on them: the scene buttons, credits.
/// </summary>
public class SceneTransitionTests : GameServerTest
{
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
		PlayThroughTheTutorial();
		// The more button rolls the menu out from above (one widget height) to its place.
		var more = Object.FindObjectOfType<MoreMenuController>();
		Engine.Run(2);
		Assert.Equal(100f, more.rollout.transform.localPosition.y);
		more.SendMessage("OnClick");
		Engine.Run(30, () => more.rollout.transform.localPosition.y == 0f);
		Assert.Equal(0f, more.rollout.transform.localPosition.y);
		more.OnCreditClick();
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
	public void FacebookFromTheMoreMenuTriesTheAppLinkThenOpensThePageWhenNoAppTookIt()
	{
		LogInToHome();
		var more = Object.FindObjectOfType<MoreMenuController>();
		more.SendMessage("OnClick");
		// The menu's Facebook button, an NGUI button calling the menu as its prefab wires it.
		var facebook = new GameObject("facebook_button").AddComponent<UIButton>();
		facebook.onClick.Add(new EventDelegate(more.OnFacebookClick));
		facebook.SendMessage("OnClick");
		// The app link first; no app left the game within a second, so the page after it.
		var keys = Data("master.json")["KeyValue"];
		System.Func<string, string> value = key => (string)keys.Single(k => (string)k["Key"] == key)["Value"];
		Engine.Run(200, () => Application.OpenedUrls.Count == 2);
		Assert.Equal(new[] { value("facebook_app_link"), value("facebook_url") }, Application.OpenedUrls);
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
		Object.FindObjectOfType<GotoRegionListSceneButtonController>().SendMessage("OnClick");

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
	public void TheHeadersHomeButtonOnTheRegionListAndThePvpMenuGoesBackHome()
	{
		LogInToHome();
		// The campaign button (no region: the region list, pushed with ReplaceAll) and the PvP button
		// (the PvP menu, which replaces the home) each open a screen at the bottom of the stack.
		Object.FindObjectOfType<GotoStageListSceneButtonController>().SendMessage("OnClick");
		TapTheHomeButton(TopView<RegionListSceneController>());
		Object.FindObjectOfType<RedirectTo>().OnClick();
		TapTheHomeButton(TopView<PvpMenuSceneController>());
	}

	[Fact]
	public void TheHomesGachaGuildAndEventButtonsOpenTheGachaListTheGuildAndTheMainEventsProgress()
	{
		LogInToHome();
		// The guild opens past the tutorial.
		PlayThroughTheTutorial();
		var stack = BridaFen.MVP.MVPStack.Instance;
		// The gacha button (no gacha) replaces the home with the gacha list.
		Object.FindObjectOfType<GotoGachaSceneButtonController>().SendMessage("OnClick");
		TapTheHomeButton(TopView<GachaListSceneController>());

		// The guild button replaces the home with the guild home.
		Tap("Guild");
		TapTheHomeButton(TopView<GuildHomeSceneController>());

		// The event button opens the running main event's progress (login.json's Guild War, 60) over the home.
		Tap("EventProgress");
		TopView<EventProgressSceneController>();
		Assert.Equal(60, ((EventProgressModel)stack.Peek().Model).EventId);
		Assert.Equal(2, stack.Depth);
	}

	static void Tap(string button)
	{
		Object.FindObjectsOfType<ButtonSceneRouter>().Single(r => r.name == button).GetComponent<BBButton>().OnPointerClick(null);
	}

	static void TapTheHomeButton(Component screen)
	{
		var stack = BridaFen.MVP.MVPStack.Instance;
		Assert.Equal(1, stack.Depth);
		screen.GetComponentInChildren<ToHomeBackButton>().GetComponent<BBButton>().OnPointerClick(null);
		Engine.Run(3000, () => Engine.LoadedScenes.Last() == "HomeScene" && !stack.IsLoading, 2);
		Assert.Equal(BridaFen.MVP.SceneName.HomeScene, stack.CurrentScene);
		Assert.Equal(1, stack.Depth);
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
