using System.Linq;
using BridaFen.Common;
using BridaFen.MVP;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingsTests : GameServerTest
{
	/// <summary>The name-change popup pushed as popups are, with the name typed into its field.</summary>
	SimpleInputPopupController OpenChangeName(string typed, System.Action onSuccess)
	{
		LogInToHome();
		var model = new ChangeNamePopupModel(onSuccess);
		MVPStack.Instance.Push(new Popup(model, model.scene));
		Engine.Run(200, () => Object.FindObjectOfType<SimpleInputPopupController>()?.StackItem != null, 2);
		var popup = Object.FindObjectOfType<SimpleInputPopupController>();
		var field = (InputField)typeof(SimpleInputPopupController).GetField("inputField", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(popup);
		field.text = typed;
		return popup;
	}

	[Fact]
	public void ChangeNameSendsTheNicknameAndKeepsItInTheGamer()
	{
		bool succeeded = false;
		var popup = OpenChangeName("Valkyr", () => succeeded = true);

		popup.OnSubmit();
		Engine.Run(2000, () => succeeded, 2);

		Assert.Equal("Valkyr", SuperNovaModelManager.Instance.Get<Gamer>().Nickname);
		Assert.Equal("Valkyr", (string)server.Player(ServerUser())["gamer"]["nickname"]);
		Engine.Run(100, () => Object.FindObjectOfType<SimpleInputPopupController>() == null, 2);
		Assert.Null(Object.FindObjectOfType<SimpleInputPopupController>());
	}

	/// <summary>The server's name for this device's user: the middle of the SDK token.</summary>
	static string ServerUser()
	{
		return SELLEVAN.LCDSDK.GetAccessToken().Substring("lcd-local.".Length).Split('.')[0];
	}

	[Fact]
	public void RefusedNicknameShowsTheProfanityMessageAndKeepsTheName()
	{
		bool succeeded = false;
		var popup = OpenChangeName("heckboy", () => succeeded = true);
		var message = (Text)typeof(SimpleInputPopupController).GetField("helpMessage", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(popup);

		popup.OnSubmit();
		Engine.Run(2000, () => message.text == BBLocalization.Get("ui_name_profanity", null), 2);

		Assert.Equal(BBLocalization.Get("ui_name_profanity", null), message.text);
		Assert.False(succeeded);
		Assert.Equal((string)Data("login.json")["gamer"]["nickname"], SuperNovaModelManager.Instance.Get<Gamer>().Nickname);
		Assert.NotNull(Object.FindObjectOfType<SimpleInputPopupController>());
	}

	[Fact]
	public void GuidanceListOpensTheFirstHelpAndItsPagesCloseInTurn()
	{
		LogInToHome();
		SceneRouter.ToGuidance();
		Engine.Run(200, () => Object.FindObjectsOfType<GuidanceListButtonController>().Length == 2, 2);
		var buttons = Object.FindObjectsOfType<GuidanceListButtonController>();
		Assert.Equal(new[] { "Battles", "Your roster" }, buttons.Select(b => b.title.GetComponent<Text>().text).OrderBy(t => t));

		buttons.First(b => typeof(GuidanceListButtonController).GetField("templateNames", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(b) is string[] t && t[0] == "guide_roster").OnButtonClick();
		Engine.Run(200, () => Object.FindObjectOfType<GuidancePopupController>()?.StackItem != null, 2);
		var popup = Object.FindObjectOfType<GuidancePopupController>();
		var model = (GuidancePopupModel)popup.StackItem.Model;
		Assert.Equal("guide_roster", model.TemplateId);
		// The page's title and its layout's title and body, from the template's labels.
		System.Func<string[]> texts = () => popup.GetComponentsInChildren<TemplatedText>().Select(t => t.GetComponent<Text>().text).ToArray();
		Assert.Equal(new[] { "Your roster", "Your roster", "Train and evolve your commanders." }, texts());

		popup.Close();
		Assert.Equal("guide_battle", model.TemplateId);
		Assert.Equal("Battles", texts()[0]);
		popup.Close();
		Engine.Run(100, () => Object.FindObjectOfType<GuidancePopupController>() == null, 2);
		Assert.Equal(SceneName.GuidanceListScene, Singleton<MVPStack>.Instance.CurrentScene);
		Assert.Null(Object.FindObjectOfType<GuidancePopupController>());
	}

	[Fact]
	public void TheMusicSwitchTurnsTheMusicOffAndLeavesTheSounds()
	{
		LogInToHome();
		BBPrefs.SaveSEVolume(1f);
		BBPrefs.SaveBGMVolume(1f);
		MVPStack.Instance.Push(new Scene(SceneName.SettingsScene, null), StackBehaviour.None);
		Engine.Run(200, () => Object.FindObjectOfType<SettingsSceneController>() != null, 2);
		Engine.Run(5, null, 2);

		Object.FindObjectOfType<SettingsSceneController>().BGMItem.ToggleButtonClicked();

		Assert.Equal(0f, BBPrefs.BGMVolume);
		Assert.Equal(1f, BBPrefs.SEVolume);
	}

	[Fact]
	public void TurningAllNotificationsOffTurnsEachKindOffAndHidesIt()
	{
		LogInToHome();
		BBPrefs.NotificationsEnabled = true;
		BBPrefs.EnergyNotificationsEnabled = true;
		BBPrefs.PactNotificationEnabled = true;
		MVPStack.Instance.Push(new Scene(SceneName.SettingsScene, null), StackBehaviour.None);
		Engine.Run(200, () => Object.FindObjectOfType<SettingsSceneController>() != null, 2);
		Engine.Run(5, null, 2);
		var settings = Object.FindObjectOfType<SettingsSceneController>();
		settings.NotificationItem.SetValid(true);
		BBPrefs.DefeatPopupEnabled = true;

		settings.NotificationItem.ToggleButtonClicked();

		Assert.False(BBPrefs.NotificationsEnabled);
		Assert.False(BBPrefs.EnergyNotificationsEnabled);
		Assert.False(BBPrefs.PactNotificationEnabled);
		Assert.True(BBPrefs.DefeatPopupEnabled);
		Assert.False(settings.EnergyNotificationItem.transform.parent.gameObject.activeSelf);
		// A hidden row leaves its scene shown.
		Assert.True(settings.gameObject.activeInHierarchy);
	}

	/// <summary>A cut-in stage event shown as PvEController.ExecuteEvent shows it, on the shipped cut-ins.</summary>
	DialogCutinPopupDataModel ShowDialog(int cutinId, System.Collections.Generic.LinkedList<StageEvent> queue, System.Action onEnd)
	{
		LogInToHome();
		DialogCutinManager.HandleCutinEvent(new StageEvent { Type = 17, Contents = new { cutin_id = cutinId } }, queue, onEnd);
		Engine.Run(20, null, 2);
		return Singleton<MVPStack>.Instance.Peek()?.Model as DialogCutinPopupDataModel;
	}

	[Fact]
	public void DialogChoiceIsSentAndItsCutinsFollowInTheSameDialog()
	{
		var queue = new System.Collections.Generic.LinkedList<StageEvent>();
		var model = ShowDialog(10, queue, null);
		Assert.Equal("Well met, Commander", model.CurrentCutinDialog);

		CampaignServerTests.TapChoice(Object.FindObjectOfType<DialogCutinPopupSceneController>(), 1);

		Assert.Equal(new[] { 1, 5 }, model.Cutins.Select(c => c.Id).ToArray());
		Assert.Equal(5, model.CurrentCutin.Id);
		Assert.Equal(7, queue.First.Value.Type);
		Assert.Equal(1, (int)server.Player(ServerUser())["cutinChoices"]["1"]);
	}

	[Fact]
	public void DialogWithoutCutinsEndsAtOnce()
	{
		bool ended = false;
		var model = ShowDialog(99, new System.Collections.Generic.LinkedList<StageEvent>(), () => ended = true);

		Assert.True(ended);
		Assert.Null(model);
	}

	/// <summary>The rating prompt as GachaResultSceneController shows it, with the feature on.</summary>
	RateAppPopupController ShowRatePrompt(System.Action onClose)
	{
		LogInToHome();
		Assert.True(RateAppPopupTracker.WillShowRatingPopup);
		RateAppPopupTracker.ShowPopup(onClose);
		Engine.Run(200, () => Object.FindObjectOfType<RateAppPopupController>()?.StackItem != null, 2);
		return Object.FindObjectOfType<RateAppPopupController>();
	}

	[Fact]
	public void NeverShowClosesTheRatePromptForGood()
	{
		bool closed = false;
		ShowRatePrompt(() => closed = true).OnNeverShowClicked();
		Engine.Run(100, () => Object.FindObjectOfType<RateAppPopupController>() == null, 2);

		Assert.True(closed);
		Assert.Null(Object.FindObjectOfType<RateAppPopupController>());
		Assert.False(RateAppPopupTracker.WillShowRatingPopup);
	}

	[Fact]
	public void AskLaterKeepsTheRatePromptForNextTime()
	{
		bool closed = false;
		ShowRatePrompt(() => closed = true).OnAskLaterClicked();

		Assert.True(closed);
		Assert.True(RateAppPopupTracker.WillShowRatingPopup);
	}

	[Fact]
	public void WebPopupThatCannotLoadStopsLoadingAndClosesWithItsCallback()
	{
		LogInToHome();
		bool closed = false;
		// GuildHomeController.OnHumhub
		var model = new WebViewPopupModel("http://localhost:8090/guild/board", () => closed = true);
		MVPStack.Instance.Push(new Popup(model, model.scene));
		Engine.Run(200, () => Object.FindObjectOfType<WebViewPopupController>()?.StackItem != null, 2);
		var popup = Object.FindObjectOfType<WebViewPopupController>();
		Assert.Equal(model.Url, popup._webView.url);
		Engine.Run(100, () => !global::LoadingPopupManager.IsLoading, 2);
		Assert.False(global::LoadingPopupManager.IsLoading);

		popup.OnBackButton();
		Engine.Run(100, () => Object.FindObjectOfType<WebViewPopupController>() == null, 2);

		Assert.True(closed);
		Assert.Null(Object.FindObjectOfType<WebViewPopupController>());
	}

	[Fact]
	public void MessageCutinShowsItsTextAndATapEndsIt()
	{
		LogInToHome();
		bool ended = false;
		// The cut-in prefab as Resources would hold it.
		var prefab = new GameObject("SimpleMessageCutin");
		prefab.AddComponent<SimpleMessageCutinHandler>();
		// EventCutinManager.ShowMessageCutin, then ShowPopup.
		var model = EventCutinPopupDataModel.CreateModel(prefab, new SimpleMessageParam("Stage cleared"), null, () => ended = true);
		MVPStack.Instance.Push(new Popup(model, model.scene));
		Engine.Run(200, () => Object.FindObjectOfType<EventCutinPopupController>()?.StackItem != null, 2);
		var popup = Object.FindObjectOfType<EventCutinPopupController>();
		var shown = Object.FindObjectsOfType<SimpleMessageCutinHandler>().Single(h => h.gameObject != prefab);
		var text = (Text)typeof(SimpleMessageCutinHandler).GetField("textToSet", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(shown);
		Assert.Equal("Stage cleared", text.text);

		popup.OnNext();
		Engine.Run(100, () => Object.FindObjectOfType<EventCutinPopupController>() == null, 2);

		Assert.True(ended);
		Assert.True(model.IsFinished);
		Assert.True(shown.CutinCompleted);
	}

	[Fact]
	public void FailedGoogleSignInTurnsTheSocialSwitchBackOff()
	{
		LogInToHome();
		BBPrefs.SocialEnabled = false;
		MVPStack.Instance.Push(new Scene(SceneName.GooglePlaySettingsScene, null), StackBehaviour.None);
		Engine.Run(200, () => Object.FindObjectOfType<GooglePlaySettingsSceneController>() != null, 2);
		Engine.Run(5, null, 2);
		var settings = Object.FindObjectOfType<GooglePlaySettingsSceneController>();
		int toggles = 0;
		settings.SocialLoginItem.Toggled += () => toggles++;

		settings.SocialLoginItem.ToggleButtonClicked();
		Engine.Run(50, () => toggles >= 2, 2);

		Assert.False(BBPrefs.SocialEnabled);
		Assert.Equal(2, toggles);
	}

	[Fact]
	public void TheRostersTipsButtonOpensItsGuidancePagesAndHidesForAKeyWithoutThem()
	{
		LogInToHome();
		SceneRouter.ToRosterSelectionScene();
		var tips = TopView<RosterSelectionSceneController>().tipsButton;

		// The roster's key, commander_roster_help, lists its guide pages in the master data.
		Assert.True(tips.gameObject.activeSelf);
		tips.OnClick();
		Engine.Run(200, () => Object.FindObjectOfType<GuidancePopupController>()?.StackItem != null, 2);
		var model = (GuidancePopupModel)Object.FindObjectOfType<GuidancePopupController>().StackItem.Model;
		Assert.Equal(new[] { "guide_roster" }, model.TemplateIds);

		// The equipment-assign roster's key has no row: the button hides.
		tips.SetInfoSource("equipment_commander_help");
		Assert.False(tips.gameObject.activeSelf);

		// The roster's collection button opens the player collection, whose tips button opens the roster's help too.
		Object.FindObjectOfType<GuidancePopupController>().Close();
		TopView<RosterSelectionSceneController>().OnCollectionClick();
		tips = TopView<CollectionSceneController>().tipsButton;
		Assert.True(tips.gameObject.activeSelf);
		tips.OnClick();
		Engine.Run(200, () => Object.FindObjectOfType<GuidancePopupController>()?.StackItem != null, 2);
		Assert.Equal(new[] { "guide_roster" }, ((GuidancePopupModel)Object.FindObjectOfType<GuidancePopupController>().StackItem.Model).TemplateIds);
	}
}
