/*
 * Covers login against the test game server. The cases are the normal path to home with master
 * data and gamer loaded, the first-run download scene, recovery from a failed master data
 * download, a changed master data version, an expired session, and a client below the minimum
 * version. Each test changes one server fixture field before or after logging in, then checks the
 * models, the stack and the loaded scenes. Expected values come from Data's JSON files.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using BridaFen.Common;
using BridaFen.MVP;
using BridaFen.Supernova.Client;
using GameServer;
using Newtonsoft.Json.Linq;
using ThriftMasterData;
using UnityEngine;
using Xunit;

public class LoginTests : GameServerTest
{
	[Fact]
	public void LoginLoadsMasterDataAndGamerFromTheServerThenGoesHome()
	{
		LogInToHome();

		Assert.True(LoginSceneController.IsLoggedIn);
		Assert.Equal(SceneName.HomeScene, Singleton<MVPStack>.Instance.CurrentScene);
		var gamer = SuperNovaModelManager.Instance.Get<Gamer>();
		// The gamer model must match the login response file.
		Assert.Equal((long)Data("login.json")["gamer"]["id"], gamer.Id);
		Assert.Equal((string)Data("login.json")["gamer"]["nickname"], gamer.Nickname);
		var masterData = SuperNovaModelManager.Instance.Get<MasterData>();
		Assert.Equal((string)Data("master.json")["InitDownload"][0]["Title"], masterData.InitDownload[0].Title);
		// The client now uses the master data version the server reported.
		Assert.Equal(server.MasterDataVersion, SupernovaRequest.MasterDataVersion);
		// The login carries the guild state, no guild at first, as the chat header reads it.
		Assert.Equal(Const.GamerGuildState.NoGuild, SuperNovaModelManager.Instance.Get<GamerGuild>().State);
		// The home scene's header shows the gamer's gold.
		Engine.Run(2);
		Assert.Equal(gamer.Gold.ToString(), UnityEngine.Object.FindObjectOfType<MainHeaderController>().gold.text);
	}

	[Fact]
	public void FirstRunOffersTheDownloadSceneBeforeHome()
	{
		Program.Start("SplashScene");
		// A fresh device goes from splash to login and then to the download scene.
		Engine.Run(3000, () => Engine.LoadedScenes.Contains("DownloadScene"), 2);
		// The first login's login bonus, then the live announcement, show over it; the player closes them.
		TopView<LoginBonusPopupSceneController>().OnNextClicked();
		TopView<AnnouncementPopupController>().OnCloseClicked();
		// Waits until only the download scene is left and nothing is loading.
		Engine.Run(200, () => Singleton<MVPStack>.Instance.Depth == 1 && !Singleton<MVPStack>.Instance.IsLoading, 2);

		Assert.Equal(SceneName.DownloadScene, Singleton<MVPStack>.Instance.CurrentScene);
		var model = (DownloadSceneModel)Singleton<MVPStack>.Instance.Peek().Model;
		// When the download finishes, the stack is to go on to the app's default scene.
		Assert.Equal(AppConfig.defaultScene, model.nextScene);

		// DownloadSceneController shows the download, then offers its start button.
		var controller = UnityEngine.Object.FindObjectOfType<DownloadSceneController>();
		Assert.Same(model, controller.StackItem.Model);
		Engine.Run(3000, () => controller.button.activeSelf, 2);
		Assert.True(controller.button.activeSelf);
		Assert.Equal((string)Data("master.json")["InitDownload"][0]["Title"], controller.titleLabel.text);
		// The showcase shows the intro commander with its text.
		Assert.Equal(BBLocalization.Get("intro_text_1"), controller.bioLabel.text);
		// Starting continues to HomeScene, the model's nextScene.
		controller.OnStartClick();
		Engine.Run(200, () => Engine.LoadedScenes.Contains("HomeScene"), 2);

		// This is the whole first run, with every scene in load order.
		Assert.Equal(new[] { "SplashScene", "LoginScene", "DownloadScene", "LoginBonusPopupScene", "AnnouncementPopupScene", "HomeScene" }, Engine.LoadedScenes.ToArray());
		Assert.Equal(SceneName.HomeScene, Singleton<MVPStack>.Instance.CurrentScene);
		Assert.Equal(1, Singleton<MVPStack>.Instance.Depth);
	}

	[Fact]
	public void ChangedMasterDataVersionIsDownloadedThenTheRequestRetried()
	{
		LogInToHome();
		var before = SuperNovaModelManager.Instance.Get<MasterData>();
		// Later responses report version 2, which differs from the client's version.
		server.MasterDataVersion = 2;

		// The request must still succeed, because the client downloads the new master data and
		// retries.
		Assert.NotNull(Request<SupernovaResponseData<GamerSyncResponse>>("/gamer/sync"));
		// A new MasterData instance has replaced the old one.
		Assert.NotSame(before, SuperNovaModelManager.Instance.Get<MasterData>());
		Assert.Equal(2, SupernovaRequest.MasterDataVersion);
		Assert.Equal(2, ((BB2SupernovaModelHandler)SuperNovaModelManager.Instance).MasterDataVersion);
	}

	[Fact]
	public void FailedMasterDataDownloadOffersRetryAndTheRetryLogsIn()
	{
		// Saves the master.json InitDownload version as the batch download version, so after the
		// retry this run is expected to reach HomeScene.
		BBPrefs.SaveBatchDownloadVersion((int)Data("master.json")["InitDownload"][0]["Version"]);
		server.MasterDataUnavailable = true;
		Program.Start("SplashScene");
		// With master data unavailable, login stops at a popup instead of completing.
		var popup = TopView<BridaFen.SceneTransitionManager.StandardPopupController>(true);

		Assert.False(LoginSceneController.IsLoggedIn);
		server.MasterDataUnavailable = false;
		// The right button retries the download, which now succeeds.
		popup.OnRightButton();
		Engine.Run(3000, () => Engine.LoadedScenes.Contains("HomeScene"), 2);

		Assert.True(LoginSceneController.IsLoggedIn);
		Assert.Equal(server.MasterDataVersion, SupernovaRequest.MasterDataVersion);
		Assert.NotNull(SuperNovaModelManager.Instance.Get<MasterData>());
	}

	[Fact]
	public void ExpiredSessionRefreshesTheTokenAndRetries()
	{
		LogInToHome();
		var token = SELLEVAN.LCDSDK.GetAccessToken();
		// The client's current session stops being accepted, so its next request needs a new
		// token.
		server.ExpireSessions();

		Assert.NotNull(Request<SupernovaResponseData<GamerSyncResponse>>("/gamer/sync"));
		// A new access token was issued.
		Assert.NotEqual(token, SELLEVAN.LCDSDK.GetAccessToken());
	}

	[Fact]
	public void OutdatedClientGetsTheUpdatePopupWithTheStoreUrl()
	{
		LogInToHome();
		// Any real client version is below this minimum.
		server.MinClientVersion = "99.0.0";

		Singleton<BBRequest>.Instance.Get<SupernovaResponseData<GamerSyncResponse>>("/gamer/sync", r => { });
		// The sync request should end with an update popup on top of the stack.
		Engine.Run(2000, () => Singleton<MVPStack>.Instance.Peek().Model is StandardPopupDataModel, 2);

		var popup = (StandardPopupDataModel)Singleton<MVPStack>.Instance.Peek().Model;
		popup.rightAction();
		// Application.OpenedUrls records the URLs the game opened, here the store URL.
		Assert.Contains(server.AppstoreUrl, Application.OpenedUrls);
	}
}
