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
	/// The gift inbox as SceneRouter.ToGift routes to it, with an item the gifts name:
	/// GiftSceneController asks for the list when its model arrives.
	/// </summary>
	GiftSceneModel OpenGiftInbox()
	{
		LogInToHome();
		var masterData = SuperNovaModelManager.Instance.Get<MasterData>();
		masterData.Item = new Dictionary<int, Item> { [1] = new Item { Id = 1, Name = "Potion" } };
		var model = new GiftSceneModel();
		bool listed = false;
		model.refreshView += () => listed = true;
		MVPStack.Instance.Push(new Scene(SceneName.GiftScene) { Model = model });
		Engine.Run(2000, () => listed, 2);
		Assert.Equal("GiftScene", Engine.LoadedScenes.Last());
		return model;
	}

	[Fact]
	public void ClaimAllEmptiesTheInboxAndPutsTheItemsInTheGamer()
	{
		var model = OpenGiftInbox();
		Assert.Equal(new[] { 1, 2 }, model.GiftDatas.Keys.OrderBy(k => k).ToArray());
		Assert.Equal("Potion", model.GiftDatas[1].title);

		// The Claim All button's handler.
		Object.FindObjectOfType<GiftSceneController>().OnClaimAll();
		Engine.Run(2000, () => model.GiftDatas.Count == 0, 2);

		Assert.Empty(model.GiftDatas);
		Assert.Equal(5, SuperNovaModelManager.Instance.Get<Gamer>().Items["1"].Quantity);
		Assert.Empty(Request<BridaFen.Supernova.Client.SupernovaResponseData<GiftScene.GiftListResponse>>("/gift/list").Result.Gifts);
	}

	[Fact]
	public void ClaimingOneGiftLeavesTheOthers()
	{
		var model = OpenGiftInbox();
		GiftScene.GiftClaimResponse claimed = null;
		model.ClaimSingleGift(model.GiftDatas[2], r => claimed = r);
		Engine.Run(2000, () => claimed != null, 2);

		Assert.Equal(new[] { 1 }, model.GiftDatas.Keys.ToArray());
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
		var masterData = SuperNovaModelManager.Instance.Get<MasterData>();
		masterData.DailyBonusCampaign = new List<DailyBonusCampaign> { new DailyBonusCampaign { CampaignId = 3, Title = "Spring" } };
		masterData.DailyBonusReward = new List<DailyBonusReward>
		{
			new DailyBonusReward { CampaignId = 3, Day = 5, Featured = true },
			new DailyBonusReward { CampaignId = 3, Day = 1, Featured = true },
			new DailyBonusReward { CampaignId = 3, Day = 2 },
			new DailyBonusReward { CampaignId = 4, Day = 3, Featured = true },
		};
		var gamer = SuperNovaModelManager.Instance.Get<Gamer>();
		gamer.DailyBonuses["3"] = new Gamer.DailyBonus { CampaignId = 3, Day = 2 };
		var gifts = new[] { new GamerRefreshResponse.DailyBonusDesc.ClaimGift { Type = (int)Const.ProductType.Item, Value = 1, Quantity = 4 } };
		RewardParam[] shown = null;

		// SceneRouter.ShowLoginBonusPopup: the day is the gamer's day in the campaign.
		var model = new LoginBonusPopupModel(gifts, 3, gamer.DailyBonuses["3"].Day, r => shown = r);
		model.OnPopupClose();

		Assert.Equal("Spring", model.CampaignTitle);
		Assert.Equal(new[] { 1, 2, 5 }, model.RewardTable.Select(r => r.Day).ToArray());
		Assert.Equal(5, model.NextFeaturedReward.Day);
		var reward = Assert.Single(shown);
		Assert.Equal(Const.ProductType.Item, reward.ProductType);
		Assert.Equal(4, reward.Quantity);
	}
}
