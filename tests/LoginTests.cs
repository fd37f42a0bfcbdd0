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

public class LoginTests : IDisposable
{
	static readonly string DataDir = FindDataDir();
	readonly LocalGameServer server = new LocalGameServer(DataDir);

	public LoginTests()
	{
		// A fresh device: empty prefs and store, no master data version yet; the client reaches
		// the server stand-in on a free local port through AppConfig's custom server setting.
		Application.DataRoot = Path.Combine(Path.GetTempPath(), "login-tests-" + Guid.NewGuid().ToString("N"));
		PlayerPrefs.DeleteAll();
		SuperNovaModelManager.SetModelHandler(new BB2SupernovaModelHandler());
		SupernovaRequest.MasterDataVersion = null;
		LoginSceneController.IsLoggedIn = false;
		// Answers to earlier tests' requests (the boot test's login has no server) wait in the
		// main-thread queue: they are run against the old world before this test's start.
		Singleton<WorkQueue>.CreateInstance();
		Engine.Run(20, null, 5);
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		server.Start(port);
		LoginSceneController.UsingCustomURL = true;
		BBPrefs.SavedCustomServer = "localhost:" + port;
	}

	public void Dispose()
	{
		server.Dispose();
		LoginSceneController.UsingCustomURL = false;
		Directory.Delete(Application.DataRoot, true);
	}

	static string FindDataDir()
	{
		for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
		{
			var data = Path.Combine(dir.FullName, "stubs", "GameServer", "data");
			if (Directory.Exists(data))
			{
				return data;
			}
		}
		throw new DirectoryNotFoundException("stubs/GameServer/data");
	}

	static JObject Data(string file)
	{
		return JObject.Parse(File.ReadAllText(Path.Combine(DataDir, file)));
	}

	void LogInToHome()
	{
		BBPrefs.SaveBatchDownloadVersion((int)Data("master.json")["InitDownload"][0]["Version"]);
		Program.Start("SplashScene");
		Engine.Run(3000, () => Engine.LoadedScenes.Contains("HomeScene"), 2);
		Assert.Equal(new[] { "SplashScene", "LoginScene", "HomeScene" }, Engine.LoadedScenes.ToArray());
	}

	T Request<T>(string path) where T : class
	{
		T result = null;
		Singleton<BBRequest>.Instance.Get<T>(path, r => result = r);
		Engine.Run(2000, () => result != null, 2);
		return result;
	}

	[Fact]
	public void LoginLoadsMasterDataAndGamerFromTheServerThenGoesHome()
	{
		LogInToHome();

		Assert.True(LoginSceneController.IsLoggedIn);
		Assert.Equal(SceneName.HomeScene, Singleton<MVPStack>.Instance.CurrentScene);
		var gamer = SuperNovaModelManager.Instance.Get<Gamer>();
		Assert.Equal((long)Data("login.json")["gamer"]["id"], gamer.Id);
		Assert.Equal((string)Data("login.json")["gamer"]["nickname"], gamer.Nickname);
		var masterData = SuperNovaModelManager.Instance.Get<MasterData>();
		Assert.Equal((string)Data("master.json")["InitDownload"][0]["Title"], masterData.InitDownload[0].Title);
		Assert.Equal(server.MasterDataVersion, SupernovaRequest.MasterDataVersion);
	}

	[Fact]
	public void FirstRunOffersTheDownloadSceneBeforeHome()
	{
		Program.Start("SplashScene");
		Engine.Run(3000, () => Engine.LoadedScenes.Contains("DownloadScene"), 2);

		Assert.Equal(SceneName.DownloadScene, Singleton<MVPStack>.Instance.CurrentScene);
		var model = (DownloadSceneModel)Singleton<MVPStack>.Instance.Peek().Model;
		Assert.Equal(AppConfig.defaultScene, model.nextScene);
	}

	[Fact]
	public void ChangedMasterDataVersionIsDownloadedThenTheRequestRetried()
	{
		LogInToHome();
		var before = SuperNovaModelManager.Instance.Get<MasterData>();
		server.MasterDataVersion = 2;

		Assert.NotNull(Request<SupernovaResponseData<GamerSyncResponse>>("/gamer/sync"));
		Assert.NotSame(before, SuperNovaModelManager.Instance.Get<MasterData>());
		Assert.Equal(2, SupernovaRequest.MasterDataVersion);
		Assert.Equal(2, ((BB2SupernovaModelHandler)SuperNovaModelManager.Instance).MasterDataVersion);
	}

	[Fact]
	public void ExpiredSessionRefreshesTheTokenAndRetries()
	{
		LogInToHome();
		var token = SELLEVAN.LCDSDK.GetAccessToken();
		server.ExpireSessions();

		Assert.NotNull(Request<SupernovaResponseData<GamerSyncResponse>>("/gamer/sync"));
		Assert.NotEqual(token, SELLEVAN.LCDSDK.GetAccessToken());
	}

	[Fact]
	public void OutdatedClientGetsTheUpdatePopupWithTheStoreUrl()
	{
		LogInToHome();
		server.MinClientVersion = "99.0.0";

		Singleton<BBRequest>.Instance.Get<SupernovaResponseData<GamerSyncResponse>>("/gamer/sync", r => { });
		Engine.Run(2000, () => Singleton<MVPStack>.Instance.Peek().Model is StandardPopupDataModel, 2);

		var popup = (StandardPopupDataModel)Singleton<MVPStack>.Instance.Peek().Model;
		popup.rightAction();
		Assert.Contains(server.AppstoreUrl, Application.OpenedUrls);
	}
}
