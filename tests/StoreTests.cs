using BridaFen.Common;
using BridaFen.Supernova.Client;
using ThriftMasterData;
using UnityEngine;
using Xunit;

public class StoreTests : GameServerTest
{
	[Fact]
	public void GoldPackPurchaseGivesTheGoldTheServerAnswers()
	{
		LogInToHome();
		int gold = SuperNovaModelManager.Instance.Get<Gamer>().Gold;
		Purchase pack = Purchase.GetGoldPurchases()[0];

		// As GoldShopPopupModel.MakePurchase posts it, on the work queue.
		SupernovaResponseData<SyncResponse> answer = null;
		string requestString = string.Format("{{\"productId\" : {0}}}", pack.Id);
		Singleton<WorkQueue>.Instance.StartCoroutine(BBRequest.Post<SupernovaResponseData<SyncResponse>>(
			"/purchase/product", requestString, response => answer = response));
		Engine.Run(2000, () => answer != null, 2);

		Assert.True(answer.Success);
		Assert.Equal(gold + pack.Quantity, SuperNovaModelManager.Instance.Get<Gamer>().Gold);
	}

	[Fact]
	public void SlotPurchasesRaiseTheirOwnInventoryCap()
	{
		LogInToHome();
		var masterData = SuperNovaModelManager.Instance.Get<MasterData>();
		Gamer gamer = SuperNovaModelManager.Instance.Get<Gamer>();
		int chars = gamer.MaxCharsWithExtraSlots, souls = gamer.MaxSoulWithExtraSlots, gear = gamer.MaxGearWithExtraSlots;

		// As InventoryExpansionController.SendRequest posts them (roster 100, soul 101, gear 102).
		int answers = 0;
		foreach (string endpoint in new[] { "/purchase/charSlots", "/purchase/soulSlots", "/purchase/gearSlots", "/purchase/charSlots" })
		{
			Singleton<BBRequest>.Instance.Post(endpoint, string.Empty, (SupernovaResponseData<SyncResponse> response) => answers++);
		}
		Engine.Run(3000, () => answers == 4, 2);

		gamer = SuperNovaModelManager.Instance.Get<Gamer>();
		Assert.Equal(chars + 2 * masterData.Purchase[100].Quantity, gamer.MaxCharsWithExtraSlots);
		Assert.Equal(souls + masterData.Purchase[101].Quantity, gamer.MaxSoulWithExtraSlots);
		Assert.Equal(gear + masterData.Purchase[102].Quantity, gamer.MaxGearWithExtraSlots);
	}
}
