using System.Linq;
using System.Reflection;
using BridaFen.Common;
using BridaFen.MVP;
using UnityEngine;
using Xunit;

public class AchievementTests : GameServerTest
{
	/// <summary>The achievement list as SceneRouter.ToAchievementList pushes it.</summary>
	static AchievementListSceneController OpenAchievementList()
	{
		MVPStack.Instance.Push(new Scene(SceneName.AchievementListScene) { Model = new AchievementListModel() });
		Engine.Run(200, () => Object.FindObjectOfType<AchievementListSceneController>()?.StackItem != null, 2);
		return Object.FindObjectOfType<AchievementListSceneController>();
	}

	[Fact]
	public void ClaimAllThroughTheListClaimsTheReachedTierAndPaysItsReward()
	{
		LogInToHome();
		var gamer = SuperNovaModelManager.Instance.Get<Gamer>();
		int potions = gamer.ItemBalance(1);
		Assert.Equal(3, gamer.AchievementStats["wins"]);

		var controller = OpenAchievementList();

		// The Claim All button's handler: only tier 1 (1 win) is reached; tier 2 needs 10.
		controller.OnClaimAll();
		// The reply patches the store on the request's thread, so the frames run until the patch is whole.
		Engine.Run(2000, Settled(() =>
		{
			var now = SuperNovaModelManager.Instance.Get<Gamer>();
			return now.ClaimedAchievements.Length > 0 && now.ItemBalance(1) > potions;
		}), 2);

		Assert.Equal(new[] { 1 }, SuperNovaModelManager.Instance.Get<Gamer>().ClaimedAchievements);
		Assert.Equal(potions + 3, SuperNovaModelManager.Instance.Get<Gamer>().Items["1"].Quantity);
		string user = SELLEVAN.LCDSDK.GetAccessToken().Substring("lcd-local.".Length).Split('.')[0];
		Assert.Equal(new[] { 1 }, server.Player(user)["gamer"]["claimedAchievements"].Select(t => (int)t).ToArray());
	}

	[Fact]
	public void AnAchievementClaimedElsewhereIsRefusedWithoutTheRestartPopup()
	{
		LogInToHome();
		// Claimed on another device: the server has it, this client's store not yet.
		string user = SELLEVAN.LCDSDK.GetAccessToken().Substring("lcd-local.".Length).Split('.')[0];
		server.Player(user)["gamer"]["claimedAchievements"] = new Newtonsoft.Json.Linq.JArray(1);
		int potions = SuperNovaModelManager.Instance.Get<Gamer>().ItemBalance(1);
		var controller = OpenAchievementList();

		controller.OnClaimAll();
		Engine.Run(300, null, 2);

		Assert.Equal(SceneName.AchievementListScene, MVPStack.Instance.CurrentScene);
		Assert.Null(Object.FindObjectOfType<BridaFen.SceneTransitionManager.StandardPopupController>());
		Assert.Equal(potions, SuperNovaModelManager.Instance.Get<Gamer>().ItemBalance(1));
	}
}

public class DailyAchievementTimerTests : GameServerTest
{
	[Fact]
	public void TheHomesDailyTimerCountsTheNewPlayersDayAndFollowsTheGamersChanges()
	{
		LogInToHome();
		var timer = Object.FindObjectOfType<DailyAchievementTimer>().GetComponent<UnityEngine.UI.Text>();
		string expired = BBLocalization.Get("ui_daily_achievement_expired");
		Engine.Run(10, null, 2);
		Assert.Matches(@"^(1d 00:00:00|23:59:\d\d)$", timer.text);

		// A day on, the countdown runs out; with the clock back, the timer stays out until the gamer changes.
		// The server's clock moves too, as the home's raid list refresher's replies set the client's.
		int now = BridaFen.Supernova.Client.ServerTime.CurrentServerUnixTime;
		server.MoveClock(System.TimeSpan.FromDays(1));
		BridaFen.Supernova.Client.ServerTime.SetTimestamp(now + 86400);
		Engine.Run(2000, () => timer.text == expired, 2);
		Assert.Equal(expired, timer.text);
		server.MoveClock(System.TimeSpan.FromDays(-1));
		BridaFen.Supernova.Client.ServerTime.SetTimestamp(now);
		Engine.Run(10, null, 2);
		Assert.Equal(expired, timer.text);
		BuyPremium(ThriftMasterData.Purchase.GetGoldPurchases()[0].AscCost);
		ASCBalance.SyncBalance(false);
		Engine.Run(2000, () => SuperNovaModelManager.Instance.Get<ASCBalance>()?.Balance > 0, 2);
		new GoldShopPopupModel().MakePurchase(ThriftMasterData.Purchase.GetGoldPurchases()[0].Id, () => { });
		Engine.Run(2000, () => timer.text != expired, 2);
		Assert.Matches(@"^(1d 00:00:00|23:59:\d\d)$", timer.text);
	}
}
