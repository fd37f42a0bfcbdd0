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
		SELLEVAN.Bank.BankTestHook.Balance = pack.AscCost;
		ASCBalance.SyncBalance(false);
		var model = new GoldShopPopupModel();

		bool done = false;
		model.MakePurchase(pack.Id, () => done = true);
		Engine.Run(2000, () => done, 2);

		Assert.Equal(gold + pack.Quantity, model.GoldBalance);
		Assert.Equal(gold + pack.Quantity, SuperNovaModelManager.Instance.Get<Gamer>().Gold);
		SELLEVAN.Bank.BankTestHook.Reset();
	}

	[Fact]
	public void GoldPackWithTooLittlePremiumCurrencyOpensTheCurrencyPopupAndBuysNothing()
	{
		LogInToHome();
		int gold = SuperNovaModelManager.Instance.Get<Gamer>().Gold;
		ASCBalance.SyncBalance(false);
		var model = new GoldShopPopupModel();

		bool done = false;
		model.MakePurchase(Purchase.GetGoldPurchases()[0].Id, () => done = true);
		Engine.Run(2000, () => Singleton<BridaFen.MVP.MVPStack>.Instance.Peek().Model is CurrencyPopupModel, 2);

		Assert.IsType<CurrencyPopupModel>(Singleton<BridaFen.MVP.MVPStack>.Instance.Peek().Model);
		Assert.False(done);
		Assert.Equal(gold, SuperNovaModelManager.Instance.Get<Gamer>().Gold);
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
