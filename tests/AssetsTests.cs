using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BridaFen.ABLib;
using BridaFen.ABLib.Internal;
using BridaFen.Common;
using BridaFen.MVP;
using Newtonsoft.Json.Linq;
using ThriftMasterData;
using UnityEngine;
using Xunit;

public class AssetsTests : GameServerTest
{
	JObject PlayerGamer()
	{
		return (JObject)server.Player(SELLEVAN.LCDSDK.CurrentUser.userId.ToString())["gamer"];
	}

	[Fact]
	public void AfterLoginAPrefabLoadsFromTheServersAssetBundlesAsAScreenAsksForIt()
	{
		LogInToHome();
		Assert.True(AssetBundleManager.Instance.Initialized);

		// A pvp event's menu cell, asked for as PvpMenuSceneController.AddCell asks.
		GameObject cell = null;
		string error = null;
		AssetBundleManager.Instance.InstantiateAsset<GameObject>(AssetPath.GetPvpMenuAssetPath("tournament"), g => cell = g, e => error = e);
		Engine.Run(2000, () => cell != null || error != null, 2);

		Assert.Null(error);
		Assert.Equal("cell_ab(Clone)", cell.name);
	}

	/// <summary>The start up to the login bonus popup that the login brings.</summary>
	LoginBonusPopupModel LoginBonus()
	{
		BBPrefs.SaveBatchDownloadVersion((int)Data("master.json")["InitDownload"][0]["Version"]);
		Program.Start("SplashScene");
		var popup = TopView<LoginBonusPopupSceneController>();
		Engine.Run(2000, () => !Singleton<BBRequest>.Instance.IsRequesting(), 2);
		return (LoginBonusPopupModel)popup.StackItem.Model;
	}

	[Fact]
	public void TheFirstLoginOfEachDayShowsTheLoginBonusPopupWithTheDaysReward()
	{
		// The new player's first login enrolls them in the master data's campaign 1: day 1, 3 potions.
		var model = LoginBonus();
		Assert.Equal("Daily Login", model.CampaignTitle);
		Assert.Equal(1, SuperNovaModelManager.Instance.Get<Gamer>().DailyBonuses["1"].Day);
		Assert.Equal(3, (int)PlayerGamer()["items"]["1"]["quantity"]);
		Assert.Equal(3, SuperNovaModelManager.Instance.Get<Gamer>().Items["1"].Quantity);

		// The next day's login claims day 2 (3 potions more), on the server and in the client's store.
		server.MoveClock(TimeSpan.FromDays(1));
		LoginBonus();
		Assert.Equal(2, SuperNovaModelManager.Instance.Get<Gamer>().DailyBonuses["1"].Day);
		Assert.Equal(2, (int)PlayerGamer()["dailyBonuses"]["1"]["day"]);
		Assert.Equal(6, (int)PlayerGamer()["items"]["1"]["quantity"]);
		Assert.Equal(6, SuperNovaModelManager.Instance.Get<Gamer>().Items["1"].Quantity);

		// A second login the same day claims nothing: home without the popup.
		LogInToHome();
		Engine.Run(20, null, 2);
		Assert.Empty(UnityEngine.Object.FindObjectsOfType<LoginBonusPopupSceneController>());
	}

	[Fact]
	public void ALoginPastTheCalendarsLastDayClaimsNothingAndGoesHome()
	{
		// A login on each day of the calendar (its last day is 5), then one more the day after.
		int last = Data("master.json")["DailyBonusReward"].Where(r => (int)r["CampaignId"] == 1).Max(r => (int)r["Day"]);
		for (int day = 0; day <= last; day++)
		{
			LogInToHome();
			server.MoveClock(TimeSpan.FromDays(1));
		}
		Engine.Run(20, null, 2);

		Assert.Empty(UnityEngine.Object.FindObjectsOfType<LoginBonusPopupSceneController>());
		Assert.Equal(last, SuperNovaModelManager.Instance.Get<Gamer>().DailyBonuses["1"].Day);
	}

	static Exception Initialize(string url)
	{
		Exception error = null;
		bool done = false;
		// The settings LoginSceneController and StandAloneDMDownloader pass.
		AssetBundleManager.Instance.Initialize(url, 10, 0, 30, 50, 100, 30, 0.5f, 0, 0, e => { error = e; done = true; });
		Engine.Run(2000, () => done, 2);
		return error;
	}

	static string Load(string path)
	{
		string error = null;
		AssetBundleManager.Instance.InstantiateAsset<GameObject>(path, g => { }, e => error = e);
		Engine.Run(2000, () => error != null, 2);
		return error;
	}

	[Fact]
	public void ABundleThatCannotBeDownloadedAfterLoginReportsItsErrorToTheScreen()
	{
		LogInToHome();
		// The CDN goes away after the login: the gacha list cell's bundle, not loaded yet, cannot come.
		server.Dispose();
		Assert.StartsWith("Unable to download gacha_list_1", Load("Assets/AssetBundles/Gacha/List/1/listCell_ab.prefab"));
	}

	[Fact]
	public void WithoutItsIndexTheManagerStaysUninitializedAndLoadsReportIt()
	{
		Program.Start("EmptyTestScene");
		string dir = Path.Combine(Application.DataRoot, "empty-cdn");
		Directory.CreateDirectory(dir);

		Assert.NotNull(Initialize(new Uri(dir).AbsoluteUri));
		Assert.False(AssetBundleManager.Instance.Initialized);
		Assert.Equal("AssetBundleService not initialized.", Load(AssetPath.GetPvpMenuAssetPath("tournament")));
	}

	[Fact]
	public void StandAloneMasterDataDownloaderSwitchesAndKeepsTheChosenServer()
	{
		Program.Start("EmptyTestScene");
		var downloader = new GameObject("downloader").AddComponent<StandAloneDMDownloader>();
		Engine.Run(2, null, 0);

		var before = AppConfig.GameServer;
		try
		{
			downloader.DownloadNewDm(AppConfig.ServerEnvironment.DevQA, null);
			Engine.Run(2, null, 0);

			Assert.Equal(AppConfig.ServerEnvironment.DevQA, AppConfig.GameServer);
			Assert.Equal(AppConfig.ServerEnvironment.DevQA, BBPrefs.SavedDevEnvSelection);
		}
		finally
		{
			// Later tests log in to the local server.
			AppConfig.GameServer = before;
			BBPrefs.SavedDevEnvSelection = AppConfig.ServerEnvironment.Local;
		}
	}

	[Fact]
	public void TheLiveAnnouncementShowsAtLoginUntilItsCloseButtonMarksItRead()
	{
		// The first login: the shipped live announcement (news 9) over home; the live news 7 and 8 are no announcements.
		BBPrefs.SaveBatchDownloadVersion((int)Data("master.json")["InitDownload"][0]["Version"]);
		Program.Start("SplashScene");
		// It follows the day's login bonus, closed with Next.
		TopView<LoginBonusPopupSceneController>().OnNextClicked();
		var popup = TopView<AnnouncementPopupController>();
		Assert.Equal(9, ((AnnouncementPopupModel)popup.StackItem.Model).Announcement.Id);
		popup.OnCloseClicked();
		var gamer = SuperNovaModelManager.Instance.Get<Gamer>();
		Engine.Run(2000, Settled(() => gamer.IsNewsRead(9)), 2);
		Assert.Equal(new[] { 9 }, gamer.ReadNews);
		Assert.Equal(9, (int)server.Player(SELLEVAN.LCDSDK.CurrentUser.userId.ToString())["gamer"]["readNews"].Single());

		// Read, it shows no more at the next login.
		LogInToHome();
		Engine.Run(20, null, 2);
		Assert.DoesNotContain("AnnouncementPopupScene", Engine.LoadedScenes);
	}
}
