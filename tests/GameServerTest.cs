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

/// <summary>
/// A test world: a fresh device and the game-server stand-in on a free local port, reached through
/// AppConfig's custom server setting; LogInToHome runs the start up to HomeScene.
/// </summary>
public abstract class GameServerTest : IDisposable
{
	protected static readonly string DataDir = FindDataDir();
	protected readonly LocalGameServer server = new LocalGameServer(DataDir);

	protected GameServerTest()
	{
		// A fresh device: empty prefs and store, no master data version yet; the client reaches
		// the server stand-in on a free local port through AppConfig's custom server setting.
		Application.DataRoot = Path.Combine(Path.GetTempPath(), "login-tests-" + Guid.NewGuid().ToString("N"));
		PlayerPrefs.DeleteAll();
		SuperNovaModelManager.SetModelHandler(new BB2SupernovaModelHandler());
		SupernovaRequest.MasterDataVersion = null;
		LoginSceneController.IsLoggedIn = false;
		RegionListSceneController.ChapterCutinToPlay = 0;
		// A new process: no raid boss list refresh yet (RaidBossRefreshController keeps its time in a static).
		typeof(RaidBossRefreshController).GetField("lastRefreshTime", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, 0);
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
		// A download still finishing can write into the device folder while it is deleted.
		for (int tries = 0; ; tries++)
		{
			try { Directory.Delete(Application.DataRoot, true); return; }
			catch (IOException) when (tries < 20) { System.Threading.Thread.Sleep(50); }
		}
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

	protected static JObject Data(string file)
	{
		return JObject.Parse(File.ReadAllText(Path.Combine(DataDir, file)));
	}

	protected void LogInToHome()
	{
		BBPrefs.SaveBatchDownloadVersion((int)Data("master.json")["InitDownload"][0]["Version"]);
		int claimed = LoginBonusDaysClaimed();
		Program.Start("SplashScene");
		Engine.Run(3000, () => Engine.LoadedScenes.Contains("HomeScene"), 2);
		Assert.Equal(new[] { "SplashScene", "LoginScene", "HomeScene" }, Engine.LoadedScenes.Take(3).ToArray());
		bool bonus = LoginBonusDaysClaimed() > claimed;
		if (bonus)
		{
			// The first login of a day claimed the day's login bonus: its popup is closed with Next.
			TopView<LoginBonusPopupSceneController>().OnNextClicked();
		}
		// The shipped announcement shows over home until the player has read it: its close button.
		var gamer = SuperNovaModelManager.Instance.Get<Gamer>();
		bool announcement = Data("master.json")["News"].Values().Any(n => (bool?)n["Announcement"] == true && !gamer.IsNewsRead((int)n["Id"]));
		if (announcement)
		{
			TopView<AnnouncementPopupController>().OnCloseClicked();
		}
		if (bonus || announcement)
		{
			Engine.Run(2000, Settled(() => Singleton<MVPStack>.Instance.CurrentScene == SceneName.HomeScene && Singleton<MVPStack>.Instance.Depth == 1 && !Singleton<MVPStack>.Instance.IsLoading), 2);
		}
	}

	/// <summary>The login bonus days the server's players have claimed so far.</summary>
	int LoginBonusDaysClaimed()
	{
		return server.Players().Sum(p => p["gamer"]["dailyBonuses"]?.Values().Sum(b => (int)b["day"]) ?? 0);
	}

	/// <summary>
	/// The player empties the squads on the squad screen (its unequip button, commanders) and goes
	/// back home with the header's button, which saves them.
	/// </summary>
	protected static void EmptyTheSquads()
	{
		SceneRouter.ToCommanderScene();
		var squads = TopView<SquadSceneController>();
		squads.OnUnequipAllCommanders();
		TopView<AutoUnequipPopUpController>().OnCommanderSelect();
		squads.toHomeBackButton.GetComponent<BBButton>().OnPointerClick(null);
		Engine.Run(3000, () => Engine.LoadedScenes.Last() == "HomeScene" && !Singleton<MVPStack>.Instance.IsLoading, 2);
	}

	/// <summary>
	/// The player plays through the tutorial: the clears of stages 101 to 103 finish its steps up to
	/// Research (campaign.json's tutorialStep), a league match played to its results the PvP step; then home.
	/// </summary>
	protected static void PlayThroughTheTutorial()
	{
		CampaignServerTests.ClearRegion2();
		PvpTests.PlayTheTutorialMatch();
		Assert.True(TutorialController.IsTutorialComplete);
	}

	/// <summary>
	/// The player claims one gift of the shipped inbox (data/gifts.json) with its cell's claim button
	/// on the gift screen, as SceneRouter.ToGift opens it.
	/// </summary>
	protected static void ClaimGift(int giftId)
	{
		SceneRouter.ToGift();
		TopView<GiftSceneController>();
		System.Func<GiftCell> cell = () => UnityEngine.Object.FindObjectsOfType<GiftCell>().SingleOrDefault(c => c.Gift.giftId == giftId);
		Engine.Run(500, () => cell() != null, 2);
		cell().OnClaimClick();
		Engine.Run(2000, Settled(() => cell() == null), 2);
		Assert.Null(cell());
	}

	/// <summary>
	/// The player claims the gift inbox's gifts (SceneRouter.ToGift, Claim All): commander 101, a
	/// soul, gear, items and a pact ticket; then goes back home.
	/// </summary>
	protected static void ClaimTheGifts()
	{
		SceneRouter.ToGift();
		TopView<GiftSceneController>();
		Engine.Run(500, () => UnityEngine.Object.FindObjectsOfType<GiftCell>().Length > 0, 2);
		UnityEngine.Object.FindObjectOfType<GiftSceneController>().OnClaimAll();
		Engine.Run(2000, Settled(() => UnityEngine.Object.FindObjectsOfType<GiftCell>().Length == 0), 2);
		SceneRouter.ReturnToHomeScene();
		Engine.Run(3000, () => Engine.LoadedScenes.Last() == "HomeScene" && !Singleton<MVPStack>.Instance.IsLoading, 2);
	}

	/// <summary>
	/// until, asked only once no request is in flight: SupernovaRequest applies a reply's patch to
	/// the model store on the network thread, and BBRequest clears its flag in the reply's
	/// main-thread callback, after the patch. A predicate that reads the model store waits so.
	/// </summary>
	protected static Func<bool> Settled(Func<bool> until)
	{
		return () => !Singleton<BBRequest>.Instance.IsRequesting() && until();
	}

	/// <summary>
	/// The view of the scene or popup on top of the stack, once it is there and loaded; with
	/// includeInactive, a hidden one too (the store's placeholder timers hang on the popup itself,
	/// and the popup hides the timer's parent).
	/// </summary>
	protected static T TopView<T>(bool includeInactive = false) where T : View
	{
		var stack = Singleton<MVPStack>.Instance;
		Engine.Run(2000, () => UnityEngine.Object.FindObjectsOfType<T>(includeInactive).Any(v => v.StackItem == stack.Peek()) && !stack.IsLoading, 2);
		return UnityEngine.Object.FindObjectsOfType<T>(includeInactive).Single(v => v.StackItem == stack.Peek());
	}

	/// <summary>
	/// The test pays the store for amount of premium currency (its own BankTestHook answer): the
	/// billing stand-in credits the server's ledger, as a paid purchase does.
	/// </summary>
	protected static void BuyPremium(int amount)
	{
		SELLEVAN.Bank.BankTestHook.PurchaseAnswer = bundle => null;
		bool done = false;
		new SELLEVAN.Bank.VCBundle("test.sigils", amount, "", "").Purchase((wallet, error) => done = true);
		Engine.Run(2000, () => done, 2);
		SELLEVAN.Bank.BankTestHook.PurchaseAnswer = null;
	}

	protected T Request<T>(string path) where T : class
	{
		T result = null;
		Singleton<BBRequest>.Instance.Get<T>(path, r => result = r);
		Engine.Run(2000, () => result != null, 2);
		return result;
	}
}
