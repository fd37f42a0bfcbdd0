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
		var masterData = SuperNovaModelManager.Instance.Get<ThriftMasterData.MasterData>();
		masterData.HelpGuidance = new System.Collections.Generic.List<ThriftMasterData.HelpGuidance>
		{
			new ThriftMasterData.HelpGuidance { Id = 2, TemplateIds = new System.Collections.Generic.List<string> { "battle" } },
			new ThriftMasterData.HelpGuidance { Id = 1, TemplateIds = new System.Collections.Generic.List<string> { "stage1", "stage2" } },
		};
		masterData.LabelTemplate = new System.Collections.Generic.Dictionary<string, ThriftMasterData.LabelTemplate>();

		// SceneRouter.ToGuidance
		MVPStack.Instance.Push(new Scene(SceneName.GuidanceListScene, new GuidanceListModel()), StackBehaviour.None);
		Engine.Run(200, () => Object.FindObjectsOfType<GuidanceListButtonController>().Length == 2, 2);
		var buttons = Object.FindObjectsOfType<GuidanceListButtonController>();
		Assert.Equal(2, buttons.Length);

		buttons.First(b => typeof(GuidanceListButtonController).GetField("templateNames", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(b) is string[] t && t[0] == "stage1").OnButtonClick();
		Engine.Run(200, () => Object.FindObjectOfType<GuidancePopupController>()?.StackItem != null, 2);
		var popup = Object.FindObjectOfType<GuidancePopupController>();
		var model = (GuidancePopupModel)popup.StackItem.Model;
		Assert.Equal("stage1", model.TemplateId);

		popup.Close();
		Assert.Equal("stage2", model.TemplateId);
		popup.Close();
		Engine.Run(100, () => Object.FindObjectOfType<GuidancePopupController>() == null, 2);
		Assert.Equal(SceneName.GuidanceListScene, Singleton<MVPStack>.Instance.CurrentScene);
		Assert.Null(Object.FindObjectOfType<GuidancePopupController>());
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
		// The switches' kinds, as the scene sets them.
		settings.NotificationItem.type = SettingItem.Type.AllNotifications;
		settings.EnergyNotificationItem.type = SettingItem.Type.EnergyNotifications;
		settings.PactNotificationItem.type = SettingItem.Type.PactNotifications;
		settings.StrengthenNotificationItem.type = SettingItem.Type.StrengthenNotification;
		settings.NotificationItem.SetValid(true);
		BBPrefs.DefeatPopupEnabled = true;

		settings.NotificationItem.ToggleButtonClicked();

		Assert.False(BBPrefs.NotificationsEnabled);
		Assert.False(BBPrefs.EnergyNotificationsEnabled);
		Assert.False(BBPrefs.PactNotificationEnabled);
		Assert.True(BBPrefs.DefeatPopupEnabled);
		Assert.False(settings.EnergyNotificationItem.transform.parent.gameObject.activeSelf);
	}
}
