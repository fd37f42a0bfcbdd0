using System.Collections.Generic;
using System.Linq;
using BridaFen.Common;
using BridaFen.MVP;
using ThriftMasterData;
using UnityEngine;
using Xunit;

public class GiftTests : GameServerTest
{
	/// <summary>The gift inbox as SceneRouter.ToGift routes to it, with an item the gifts name.</summary>
	GiftSceneModel OpenGiftInbox()
	{
		LogInToHome();
		var masterData = SuperNovaModelManager.Instance.Get<MasterData>();
		masterData.Item = new Dictionary<int, Item> { [1] = new Item { Id = 1, Name = "Potion" } };
		var model = new GiftSceneModel();
		MVPStack.Instance.Push(new Scene(SceneName.GiftScene) { Model = model });
		Engine.Run(200, () => Engine.LoadedScenes.Contains("GiftScene"), 2);
		// GiftSceneController.SceneController_OnModelChanged asks for the list.
		bool listed = false;
		model.refreshView += () => listed = true;
		model.RequestGiftList();
		Engine.Run(2000, () => listed, 2);
		return model;
	}

	[Fact]
	public void ClaimAllEmptiesTheInboxAndPutsTheItemsInTheGamer()
	{
		var model = OpenGiftInbox();
		Assert.Equal(new[] { 1, 2 }, model.GiftDatas.Keys.OrderBy(k => k).ToArray());
		Assert.Equal("Potion", model.GiftDatas[1].title);

		// GiftSceneController.OnClaimAll
		GiftSceneModel.ClaimOutcome? outcome = null;
		model.ClaimAllGifts((response, o) => outcome = o);
		Engine.Run(2000, () => outcome != null, 2);

		Assert.Equal(GiftSceneModel.ClaimOutcome.Success, outcome);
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
}
