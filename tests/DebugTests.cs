using System.Linq;
using BridaFen.Common;
using BridaFen.MVP;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DebugTests : GameServerTest
{
	/// <summary>The server's name for this device's user: the middle of the SDK token.</summary>
	static string ServerUser()
	{
		return SELLEVAN.LCDSDK.GetAccessToken().Substring("lcd-local.".Length).Split('.')[0];
	}

	/// <summary>The debug panel as DebugManager, created by the splash, builds it from its prefab, opened by a shake.</summary>
	DebugPanel ShakeOpenPanel()
	{
		var panel = Object.FindObjectOfType<DebugPanel>();
		Engine.Run(2, null, 2);
		var canvas = panel.GetComponentInChildren<Canvas>();
		Assert.False(canvas.enabled);
		Input.acceleration = new Vector3(0f, 0f, 3f);
		Engine.Run(100, () => canvas.enabled, 2);
		Input.acceleration = Vector3.zero;
		Assert.True(canvas.enabled);
		return panel;
	}

	static BBButton PanelButton(string title)
	{
		return Object.FindObjectOfType<DebugPanel>().GetComponentsInChildren<BBButton>().Single(b => b.GetComponentInChildren<Text>().text == title);
	}

	[Fact]
	public void SkipTutorialFromTheShakenPanelClearsTheWorldOnTheServerAndRestarts()
	{
		LogInToHome();
		ShakeOpenPanel();

		PanelButton("Skip Tutorial").onClick.Invoke();
		Engine.Run(2000, () => Engine.LoadedScenes.Last() == "SplashScene", 2);

		var player = server.Player(ServerUser());
		Assert.True((bool)player["gamer"]["tutorialComplete"]);
		Assert.Equal(103, (int)player["gamer"]["highestStage"]);
		Assert.Equal(1, (int)player["gamerProgress"]["stages"]["102"]["status"]);
		Assert.Equal(1, (int)player["gamerProgress"]["regions"]["1"]["status"]);
		// The restart destroys the singletons; the new splash builds them anew and logs in again.
		Engine.Run(3000, () => Engine.LoadedScenes.Count(s => s == "HomeScene") == 2, 2);
		Assert.True(LoginSceneController.IsLoggedIn);
		// The first login showed the day's login bonus and the announcement, read since.
		Assert.Equal(new[] { "SplashScene", "LoginScene", "HomeScene", "LoginBonusPopupScene", "AnnouncementPopupScene", "SplashScene", "LoginScene", "HomeScene" }, Engine.LoadedScenes.ToArray());
		// The login carried the finished tutorial: its gates are open, research among them; its
		// menu's tree button opens the tree.
		Assert.True(TutorialController.IsTutorialComplete);
		SceneRouter.ToResearch();
		var research = TopView<ResearchSceneController>();
		research.buttonContainer.GetComponentsInChildren<UIButton>().Single().SendMessage("OnClick");
		var tree = TopView<ResearchTreeSceneController>();
		Assert.Equal("Basics", ((ResearchTreeSceneModel)tree.StackItem.Model).Research.Name);
		// The new splash built the debug panel again: a shake opens it.
		ShakeOpenPanel();
	}

	[Fact]
	public void DebugConsoleCommandsSetTheGameSpeedAndCompleteTheTutorialOnTheServer()
	{
		LogInToHome();

		Assert.True(KGFConsole.ExecuteCommand("gs10"));
		Assert.Equal(10f, Time.timeScale);
		Assert.True(KGFConsole.ExecuteCommand("gs1"));
		Assert.Equal(1f, Time.timeScale);
		Assert.True(KGFConsole.ExecuteCommand("ct"));
		Engine.Run(2000, () => (int)server.Player(ServerUser())["gamer"]["highestStage"] == 103, 2);

		var player = server.Player(ServerUser());
		Assert.True((bool)player["gamer"]["tutorialComplete"]);
		Assert.Equal(103, (int)player["gamer"]["highestStage"]);
	}

	[Fact]
	public void DebugTogglerOpensTheDebugPopupListingTheGamerAndEnvironment()
	{
		LogInToHome();
		// The home's debug button, tapped. It shows itself only in a debug build (AppConfig.EnableDebug
		// is read as the type loads, while GameServer is still its Production default: hidden here).
		var button = Object.FindObjectsOfType<DebugToggler>(true).Single();
		Assert.Equal(AppConfig.enableDebug, button.gameObject.activeSelf);
		button.SendMessage("OnClick");
		Engine.Run(200, () => Object.FindObjectOfType<DebugPopupController>() != null && Engine.LoadedScenes.Last() == "DebugPopupScene", 2);
		Engine.Run(2, null, 2);

		var rows = Object.FindObjectsOfType<UILabel>().Select(l => l.text).ToList();
		Assert.Contains("GamerID: 1001 ", rows);
		Assert.Contains("Enviroment: local ", rows);
		Assert.Contains("Client Version: " + AppConfig.clientVersion + " ", rows);
		// The popup shown through PopupManager is closed again, as the manager keeps it until then.
		BridaFen.SceneTransitionManager.PopupManager.Hide(BridaFen.SceneTransitionManager.PopupManager.CurrentPopupDM);
		Engine.Run(20, null, 2);
	}

	[Fact]
	public void GameInfoViewerShowsTheGamerMasterVersionAndEnvironmentOnceLoggedIn()
	{
		LogInToHome();
		var viewer = new GameObject("GameInfo").AddComponent<GameInfoViewer>();

		Engine.Run(2, null, 2);

		var master = SuperNovaModelManager.Instance.Get<ThriftMasterData.MasterData>();
		Assert.Equal("1001, " + master.Version + ", local", viewer.label.text);
	}

	[Fact]
	public void ShakeBeforeLoginDoesNotOpenThePanel()
	{
		Program.Start("HomeScene");
		Singleton<DebugManager>.CreateInstance();
		var canvas = Object.FindObjectOfType<DebugPanel>().GetComponentInChildren<Canvas>();
		Engine.Run(1000, () => Time.time > 1.5f, 2);

		Input.acceleration = new Vector3(0f, 0f, 3f);
		Engine.Run(20, null, 2);
		Input.acceleration = Vector3.zero;

		Assert.False(LoginSceneController.IsLoggedIn);
		Assert.False(canvas.enabled);
	}

	[Fact]
	public void SkipTutorialIsDisabledOnThePanelOnceTheTutorialIsComplete()
	{
		LogInToHome();
		PlayThroughTheTutorial();

		ShakeOpenPanel();

		Assert.False(PanelButton("Skip Tutorial").interactable);
		Assert.True(PanelButton("Reset User").interactable);
	}

	[Fact]
	public void BytesToStrScalesToTheLargestUnitAndKeepsTheSign()
	{
		Assert.Equal("0B", DebugPopupController.BytesToStr(0));
		Assert.Equal("1.5KB", DebugPopupController.BytesToStr(1536));
		Assert.Equal("-2MB", DebugPopupController.BytesToStr(-2L * 1024 * 1024));
	}

	[Fact]
	public void NotificationTestSchedulesAFreeGachaNoticeThatShowsFiveSecondsLater()
	{
		LogInToHome();
		// As the notification bar (BBNotification) starts the factory.
		BBNotificationFactory.Init();
		var scheduler = BBNotificationFactory.NotificationScheduler;
		global::Notification shown = null;
		scheduler.OnFirstAciveNotificationChanged += n => shown = n;
		ShakeOpenPanel();

		PanelButton("Notification Test").onClick.Invoke();

		var notice = scheduler.GetAllNotifications().Single();
		Assert.Equal("Free Gacha", notice.Title);
		Assert.Null(shown);
		scheduler.UpdateCurrentTime(notice.ActiveTime);
		Assert.Same(notice, shown);
	}
}
