using System.Collections.Generic;
using System.Linq;
using BridaFen.Common;
using BridaFen.MVP;
using ThriftMasterData;
using UnityEngine;
using Xunit;

public class GiftTests : GameServerTest
{
	/// <summary>
	/// The gift inbox as SceneRouter.ToGift routes to it: GiftSceneController asks for the list
	/// when its model arrives.
	/// </summary>
	GiftSceneModel OpenGiftInbox()
	{
		LogInToHome();
		var model = new GiftSceneModel();
		bool listed = false;
		model.refreshView += () => listed = true;
		MVPStack.Instance.Push(new Scene(SceneName.GiftScene) { Model = model });
		Engine.Run(2000, () => listed, 2);
		Assert.Equal("GiftScene", Engine.LoadedScenes.Last());
		return model;
	}

	[Fact]
	public void ClaimAllEmptiesTheInboxAndGivesTheGamerItsItemsAndCommander()
	{
		var model = OpenGiftInbox();
		Assert.Equal(new[] { 1, 2, 3 }, model.GiftDatas.Keys.OrderBy(k => k).ToArray());
		Assert.Equal("Potion", model.GiftDatas[1].title);

		// The Claim All button's handler.
		Object.FindObjectOfType<GiftSceneController>().OnClaimAll();
		Engine.Run(2000, () => model.GiftDatas.Count == 0, 2);

		Assert.Empty(model.GiftDatas);
		var gamer = SuperNovaModelManager.Instance.Get<Gamer>();
		Assert.Equal(5, gamer.Items["1"].Quantity);
		Assert.Equal(101, gamer.Characters["101"].CharacterId);
		Assert.Empty(Request<BridaFen.Supernova.Client.SupernovaResponseData<GiftScene.GiftListResponse>>("/gift/list").Result.Gifts);
	}

	[Fact]
	public void AGiftThatDoesNotFitTheRosterStaysInTheInbox()
	{
		var model = OpenGiftInbox();
		server.Player(SELLEVAN.LCDSDK.CurrentUser.userId.ToString())["gamer"]["maxCharacters"] = 0;
		Object.FindObjectOfType<GiftSceneController>().OnClaimAll();
		Engine.Run(2000, () => SuperNovaModelManager.Instance.Get<Gamer>().Items.ContainsKey("1"), 2);

		var left = Request<BridaFen.Supernova.Client.SupernovaResponseData<GiftScene.GiftListResponse>>("/gift/list").Result.Gifts;
		Assert.Equal(3, Assert.Single(left).Id);
		Assert.False(SuperNovaModelManager.Instance.Get<Gamer>().Characters.ContainsKey("101"));
	}

	[Fact]
	public void ClaimingOneGiftLeavesTheOthers()
	{
		var model = OpenGiftInbox();
		GiftScene.GiftClaimResponse claimed = null;
		model.ClaimSingleGift(model.GiftDatas[2], r => claimed = r);
		Engine.Run(2000, () => claimed != null, 2);

		Assert.Equal(new[] { 1, 3 }, model.GiftDatas.Keys.OrderBy(k => k).ToArray());
		Assert.Equal(2, SuperNovaModelManager.Instance.Get<Gamer>().Items["1"].Quantity);
	}

	[Fact]
	public void FullStorageBlocksOnlyNewKindsOfClaim()
	{
		LogInToHome();
		var gamer = SuperNovaModelManager.Instance.Get<Gamer>();
		gamer.MaxSouls = 0;
		gamer.MaxGear = 5;
		var model = new GiftSceneModel();

		Assert.Equal(GiftSceneModel.ClaimOutcome.SoulFull, model.GetClaimOutcome(new GiftSceneModel.GiftData { productType = Const.ProductType.Soul }));
		Assert.Equal(GiftSceneModel.ClaimOutcome.Success, model.GetClaimOutcome(new GiftSceneModel.GiftData { productType = Const.ProductType.Gear }));
		Assert.Equal(GiftSceneModel.ClaimOutcome.Success, model.GetClaimOutcome(new GiftSceneModel.GiftData { productType = Const.ProductType.Item }));
	}

	[Fact]
	public void LoginBonusShowsTodaysGiftsAndTheNextFeaturedDay()
	{
		LogInToHome();
		var gamer = SuperNovaModelManager.Instance.Get<Gamer>();
		gamer.DailyBonuses["1"] = new Gamer.DailyBonus { CampaignId = 1, Day = 1 };
		var gifts = new[] { new GamerRefreshResponse.DailyBonusDesc.ClaimGift { Type = (int)Const.ProductType.Item, Value = 1, Quantity = 4 } };
		RewardParam[] shown = null;

		// SceneRouter.ShowLoginBonusPopup: the day is the gamer's day in the campaign.
		var model = new LoginBonusPopupModel(gifts, 1, gamer.DailyBonuses["1"].Day, r => shown = r);
		model.OnPopupClose();

		Assert.Equal("Daily Login", model.CampaignTitle);
		Assert.Equal(new[] { 1, 2, 5 }, model.RewardTable.Select(r => r.Day).ToArray());
		Assert.Equal(2, model.NextFeaturedReward.Day);
		var reward = Assert.Single(shown);
		Assert.Equal(Const.ProductType.Item, reward.ProductType);
		Assert.Equal(4, reward.Quantity);
	}

	static T Field<T>(object o, string name)
	{
		return (T)o.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(o);
	}

	/// <summary>
	/// The login bonus popup as SceneRouter.ShowLoginBonusPopup opens it: the shipped campaign 1 of
	/// days 1, 2 and 5 (2 and 5 featured), the gamer on day 2, today's gift 4 of item 1.
	/// </summary>
	LoginBonusPopupSceneController OpenLoginBonus(System.Action<RewardParam[]> onClose)
	{
		LogInToHome();
		SuperNovaModelManager.Instance.Get<Gamer>().DailyBonuses["1"] = new Gamer.DailyBonus { CampaignId = 1, Day = 2 };
		var gifts = new[] { new GamerRefreshResponse.DailyBonusDesc.ClaimGift { Type = (int)Const.ProductType.Item, Value = 1, Quantity = 4 } };

		SceneRouter.ShowLoginBonusPopup(gifts, 1, onClose);
		Engine.Run(200, () => Object.FindObjectOfType<LoginBonusPopupSceneController>()?.StackItem != null, 2);
		return Object.FindObjectOfType<LoginBonusPopupSceneController>();
	}

	[Fact]
	public void LoginBonusPopupShowsTheCalendarAndHandsTodaysGiftsOnAtNext()
	{
		RewardParam[] shown = null;
		var popup = OpenLoginBonus(r => shown = r);
		Assert.Equal(3, Object.FindObjectsOfType<LoginRewardCell>().Length);

		popup.OnNextClicked();
		Engine.Run(200, () => shown != null && Object.FindObjectOfType<LoginBonusPopupSceneController>() == null, 2);

		var reward = Assert.Single(shown);
		Assert.Equal(4, reward.Quantity);
		Assert.Null(Object.FindObjectOfType<LoginBonusPopupSceneController>());
	}

	[Fact]
	public void OnlyFeaturedDaysFromTodayOnCanBePreviewedAndTheyCountTheDaysLeft()
	{
		var popup = OpenLoginBonus(r => { });
		var text = Field<LoginBonusTextController>(Field<FeaturedLoginBonusController>(popup, "featuredBonusController"), "textController");
		var days = Field<UnityEngine.UI.Text>(text, "_daysText");
		var cells = Object.FindObjectsOfType<LoginRewardCell>().ToDictionary(c => Field<UnityEngine.UI.Text>(c, "dayLabel").text);
		// Today's day is the next featured one: it reads as received.
		Assert.Equal(BBLocalization.Get("ui_login_bonus_grats"), days.text);
		Assert.False(Field<BBButton>(cells["1"], "button").interactable);
		Assert.True(Field<BBButton>(cells["5"], "button").interactable);

		cells["5"].OnClick();

		Assert.Equal(string.Format(BBLocalization.Get("ui_login_bonus_days"), 3, "s"), days.text);
		Assert.Equal("x1.5K", Field<UnityEngine.UI.Text>(Field<LoginBonusItemController>(Field<FeaturedLoginBonusController>(popup, "featuredBonusController"), "itemController"), "itemQuantity").text);
	}

	[Fact]
	public void DaysUpToTodayShowAsClaimed()
	{
		OpenLoginBonus(r => { });
		var groups = Object.FindObjectsOfType<LoginRewardCell>().ToDictionary(c => Field<UnityEngine.UI.Text>(c, "dayLabel").text, c => Field<CanvasGroup>(c, "claimedObjectGroup"));

		Assert.True(groups["1"].gameObject.activeSelf);
		Assert.True(groups["2"].gameObject.activeSelf);
		Assert.False(groups["5"].gameObject.activeSelf);
	}

	[Fact]
	public void OpeningUnreadNewsThroughARedirectMarksItRead()
	{
		LogInToHome();
		var masterData = SuperNovaModelManager.Instance.Get<MasterData>();
		masterData.News = new Dictionary<int, News> { [7] = new News { Id = 7, ScenePath = "Assets/AssetBundles/News/Scenes/news_7.unity", IsLive = true } };
		var gamer = SuperNovaModelManager.Instance.Get<Gamer>();

		SceneRouter.RedirectToScene(new RedirectParams(Const.RedirectType.Scene, "NewsScene", newsId: 7));
		Engine.Run(2000, () => SuperNovaModelManager.Instance.Get<Gamer>().IsNewsRead(7), 2);

		Assert.True(SuperNovaModelManager.Instance.Get<Gamer>().IsNewsRead(7));
	}

	[Fact]
	public void NewsAlreadyReadIsNotMarkedAgain()
	{
		LogInToHome();
		var masterData = SuperNovaModelManager.Instance.Get<MasterData>();
		masterData.News = new Dictionary<int, News> { [7] = new News { Id = 7, ScenePath = "Assets/AssetBundles/News/Scenes/news_7.unity", IsLive = true } };
		SuperNovaModelManager.Instance.Get<Gamer>().ReadNews = new[] { 7 };

		SceneRouter.RedirectToScene(new RedirectParams(Const.RedirectType.Scene, "NewsScene", newsId: 7));
		Engine.Run(100, null, 2);

		Assert.Null(server.Player(SELLEVAN.LCDSDK.GetAccessToken().Substring("lcd-local.".Length).Split('.')[0])["gamer"]["readNews"]);
	}

	[Fact]
	public void EventProgressReadsTheGuildsOrThePlayersStandingAsSelected()
	{
		LogInToHome();
		SuperNovaModelManager.Instance.Set(new EventStatus { Events = new[] { new EventStatus.Event { Id = 9, Name = "Siege" } } });
		SuperNovaModelManager.Instance.Get<Gamer>().Events["9"] = new EventData { Score = 120, Rank = 30 };
		SuperNovaModelManager.Instance.Set(new Guild { GuildEventData = new Dictionary<string, GuildEventData> { ["9"] = new GuildEventData { Score = 900, Rank = 2 } } });

		// As GuildHomeController reads it.
		var epModel = new EventProgressModel(9);
		epModel.RefreshData();
		Assert.Equal("Siege", epModel.EventStatusEvent.Name);
		Assert.Equal(120, epModel.Score);
		epModel.SelectedState = Const.EventPointType.Guild;
		Assert.Equal(900, epModel.Score);
		Assert.Equal(2, epModel.Rank);

		// An event the player has no standing in counts as no points and no rank.
		var other = new EventProgressModel(10);
		other.RefreshData();
		Assert.Null(other.EventStatusEvent);
		Assert.Equal(0, other.Score);
		Assert.Equal(0, other.Rank);
	}

	[Fact]
	public void LeaderboardHighlightsOnlyThePlayersOwnRow()
	{
		LogInToHome();
		long me = SuperNovaModelManager.Instance.Get<Gamer>().Id;
		var prefab = new GameObject("LeaderboardCell");
		prefab.AddComponent<LeaderboardCell>();
		var model = new LeaderboardContentModel(9) { CellPrefab = prefab };
		model.Rows.Add(new LeaderboardResponse.LeaderboardRow { Id = me + 1 });
		model.Rows.Add(new LeaderboardResponse.LeaderboardRow { Id = me });

		var highlighted = new List<bool>();
		for (int i = 0; i < model.NumberOfCells; i++)
		{
			var cell = model.InstantiateCell(i, i);
			model.InitializeCell(i, i, cell);
			highlighted.Add(Field<GameObject>(cell.GetComponent<LeaderboardCell>(), "_highlight").activeSelf);
		}

		Assert.Equal(new[] { false, true }, highlighted);
	}
}
