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

	/// <summary>The debug panel as DebugManager builds it from its prefab, opened by a shake.</summary>
	DebugPanel ShakeOpenPanel()
	{
		Singleton<DebugManager>.CreateInstance();
		var panel = GameObject.Find("DebugPanel").GetComponent<DebugPanel>();
		Engine.Run(2, null, 2);
		var canvas = (Canvas)typeof(DebugPanel).GetField("canvas", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(panel);
		canvas.enabled = false;
		Input.acceleration = new Vector3(0f, 0f, 3f);
		Engine.Run(100, () => canvas.enabled, 2);
		Input.acceleration = Vector3.zero;
		Assert.True(canvas.enabled);
		return panel;
	}

	static BBButton PanelButton(string title)
	{
		return Object.FindObjectsOfType<BBButton>().Single(b => b.GetComponentInChildren<Text>().text == title);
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
		Assert.Equal(102, (int)player["gamer"]["highestStage"]);
		Assert.Equal(1, (int)player["gamerProgress"]["stages"]["102"]["status"]);
		Assert.Equal(1, (int)player["gamerProgress"]["regions"]["1"]["status"]);
		Assert.False(LoginSceneController.IsLoggedIn);
		Assert.Equal(new[] { "SplashScene", "LoginScene", "HomeScene", "SplashScene" }, Engine.LoadedScenes.ToArray());
	}
}
