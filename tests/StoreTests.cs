using System;
using System.Linq;
using BridaFen.Common;
using BridaFen.MVP;
using BridaFen.SceneTransitionManager;
using SELLEVAN.Bank;
using ThriftMasterData;
using UnityEngine;
using Xunit;

public class StoreTests : GameServerTest, IDisposable
{
	public StoreTests()
	{
		BankTestHook.Reset();
	}

	void IDisposable.Dispose()
	{
		BankTestHook.Reset();
		base.Dispose();
	}

	[Fact]
	public void BundleBoughtFromTheHeadersStoreStaysUnpaidAndGrantsNothing()
	{
		LogInToHome();
		int gold = SuperNovaModelManager.Instance.Get<Gamer>().Gold;
		BankTestHook.Bundles.Add(new VCBundle("bundle.starter", 500, "Starter bundle", "4.99"));

		// As MainHeader.OnCurrencyClick opens it, then its bundle tab.
		CurrencyPopupManager.Show();
		var store = TopView<CurrencyPopupController>(true);
		store.OnBundleClick();
		Engine.Run(200, () => UnityEngine.Object.FindObjectOfType<BundleShopCell>() != null, 2);
		UnityEngine.Object.FindObjectOfType<BundleShopCell>().OnInfoClick();
		TopView<BundleDetailPopupController>(true).OnPurchaseClick();
		Engine.Run(200, () => Singleton<MVPStack>.Instance.Peek().Model is CurrencyPopupModel && !Singleton<MVPStack>.Instance.IsLoading, 2);

		Assert.IsType<CurrencyPopupModel>(Singleton<MVPStack>.Instance.Peek().Model);
		Assert.Null(server.Player(SELLEVAN.LCDSDK.CurrentUser.userId.ToString())["asc"]);
		Assert.Equal(0, SuperNovaModelManager.Instance.Get<ASCBalance>()?.Balance ?? 0);
		Assert.Equal(gold, SuperNovaModelManager.Instance.Get<Gamer>().Gold);
	}

	[Fact]
	public void GoldShopButtonBuysItsPackWithThePremiumCurrencyOnClientAndServer()
	{
		LogInToHome();
		int gold = SuperNovaModelManager.Instance.Get<Gamer>().Gold;
		Purchase pack = Purchase.GetGoldPurchases()[0];
		BuyPremium(pack.AscCost);
		ASCBalance.SyncBalance(false);
		var shop = new GoldShopPopupModel();
		Singleton<MVPStack>.Instance.Push(new Popup(shop, shop.scene));
		var popup = TopView<GoldShopController>(true);

		// A pack's button in the gold shop popup, as its prefab holds it.
		var button = new GameObject("pack").AddComponent<GoldShopButtonController>();
		button.transform.SetParent(popup.transform, false);
		button.purchaseId = pack.Id;
		bool bought = false;
		button.onSuccessfulPurchase = () => bought = true;
		Engine.Run(2, null, 2);
		button.OnButtonCLicked();
		Engine.Run(2000, () => bought, 2);

		Assert.Equal(gold + pack.Quantity, SuperNovaModelManager.Instance.Get<Gamer>().Gold);
		Assert.Equal(gold + pack.Quantity, (int)server.Player(SELLEVAN.LCDSDK.CurrentUser.userId.ToString())["gamer"]["gold"]);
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
		Engine.Run(2000, () => Singleton<MVPStack>.Instance.Peek().Model is CurrencyPopupModel, 2);

		Assert.IsType<CurrencyPopupModel>(Singleton<MVPStack>.Instance.Peek().Model);
		Assert.False(done);
		Assert.Equal(gold, SuperNovaModelManager.Instance.Get<Gamer>().Gold);
	}

	/// <summary>The roster as SceneRouter opens it, and its expand button pressed; OK on the confirmation.</summary>
	static RosterSelectionSceneController ExpandRoster()
	{
		SceneRouter.ToRosterSelectionScene();
		var roster = TopView<RosterSelectionSceneController>(true);
		Expand(roster);
		return roster;
	}

	static void Expand(RosterSelectionSceneController roster)
	{
		var expand = (BBButton)typeof(InventoryExpansionController).GetField("_expandButton", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(roster.invExpController);
		expand.onClick.Invoke();
		TopView<StandardPopupController>(true).OnRightButton();
	}

	[Fact]
	public void RosterExpansionBuysCommanderSlotsEachTimeItIsPressed()
	{
		LogInToHome();
		int cap = SuperNovaModelManager.Instance.Get<Gamer>().MaxCharsWithExtraSlots;
		int slots = SuperNovaModelManager.Instance.Get<MasterData>().Purchase[100].Quantity;
		int cost = SuperNovaModelManager.Instance.Get<MasterData>().Purchase[100].AscCost;
		BuyPremium(2 * cost);
		ASCBalance.SyncBalance(false);
		var roster = ExpandRoster();
		Engine.Run(2000, Settled(() => SuperNovaModelManager.Instance.Get<Gamer>().MaxCharsWithExtraSlots == cap + slots), 2);
		Assert.Equal(cap + slots, SuperNovaModelManager.Instance.Get<Gamer>().MaxCharsWithExtraSlots);

		// The roster's own expansion part took the reply, so the next request goes out too.
		Expand(roster);
		Engine.Run(2000, Settled(() => SuperNovaModelManager.Instance.Get<Gamer>().MaxCharsWithExtraSlots == cap + 2 * slots), 2);
		Assert.Equal(cap + 2 * slots, SuperNovaModelManager.Instance.Get<Gamer>().MaxCharsWithExtraSlots);
	}

	[Fact]
	public void RosterExpansionWithTooLittlePremiumCurrencyOpensTheBankAndBuysNothing()
	{
		LogInToHome();
		int cap = SuperNovaModelManager.Instance.Get<Gamer>().MaxCharsWithExtraSlots;

		// Right after login: the balance synced at login is the store's.
		ExpandRoster();
		Engine.Run(2000, () => Singleton<MVPStack>.Instance.Peek().Model is CurrencyPopupModel, 2);

		Assert.Equal(CurrencyPopupModel.TabCategory.Sigil, ((CurrencyPopupModel)Singleton<MVPStack>.Instance.Peek().Model).Tab);
		Assert.Equal(cap, SuperNovaModelManager.Instance.Get<Gamer>().MaxCharsWithExtraSlots);
	}
}
