/*
 * Buys through the store and premium currency against the local game server, with BankTestHook
 * deciding each store purchase: bundles, sigil packs, gold packs and roster expansion. Without a
 * PurchaseAnswer a bundle purchase stays unpaid and ends back on the currency popup. The helpers
 * open the store or roster as the game's own buttons do, and they return once the stack has
 * settled. BuyTheStarterBundle is internal, so other test classes can use it.
 */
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
		// xUnit builds a new instance for each test, so resetting the hook here and again in
		// Dispose keeps one test's PurchaseAnswer out of the next.
		BankTestHook.Reset();
	}

	void IDisposable.Dispose()
	{
		BankTestHook.Reset();
		// The base class's cleanup still runs after the hook reset.
		base.Dispose();
	}

	[Fact]
	public void BundleBoughtFromTheHeadersStoreStaysUnpaidAndGrantsNothing()
	{
		LogInToHome();
		int gold = SuperNovaModelManager.Instance.Get<Gamer>().Gold;
		BuyTheStarterBundle();

		// With no PurchaseAnswer set, the purchase ends back on the store with no ASC on the
		// server, no recorded shop purchase and gold unchanged.
		Assert.IsType<CurrencyPopupModel>(Singleton<MVPStack>.Instance.Peek().Model);
		Assert.Null(server.Player(SELLEVAN.LCDSDK.CurrentUser.userId.ToString())["asc"]);
		Assert.Null(server.Player(SELLEVAN.LCDSDK.CurrentUser.userId.ToString())["gamer"]["shopItemPurchases"]);
		// A missing ASCBalance model counts as a balance of 0.
		Assert.Equal(0, SuperNovaModelManager.Instance.Get<ASCBalance>()?.Balance ?? 0);
		Assert.Equal(gold, SuperNovaModelManager.Instance.Get<Gamer>().Gold);
	}

	/// <summary>The store as MainHeader.OnCurrencyClick opens it, on its bundle tab.</summary>
	static CurrencyPopupController OpenBundles()
	{
		CurrencyPopupManager.Show();
		var store = TopView<CurrencyPopupController>(true);
		store.OnBundleClick();
		// The wait also ends on the empty-bundle object, since the tab may have no bundle for
		// sale, as after the starter bundle is bought.
		Engine.Run(200, () => UnityEngine.Object.FindObjectOfType<BundleShopCell>() != null || GuildHomeTests.Child(store, "emptyBundleGameObject").activeSelf, 2);
		return store;
	}

	/// <summary>The starter bundle's cell on the store's bundle tab, its details, and their purchase button.</summary>
	internal static void BuyTheStarterBundle()
	{
		OpenBundles();
		// FindObjectOfType takes the first cell it finds; the store sells a single bundle.
		UnityEngine.Object.FindObjectOfType<BundleShopCell>().OnInfoClick();
		TopView<BundleDetailPopupController>(true).OnPurchaseClick();
		// Done once the store is back on top and the stack has finished loading.
		Engine.Run(200, () => Singleton<MVPStack>.Instance.Peek().Model is CurrencyPopupModel && !Singleton<MVPStack>.Instance.IsLoading, 2);
	}

	[Fact]
	public void TheStoreListsTheProductsTheMasterDataSells()
	{
		LogInToHome();
		var store = OpenBundles();
		Assert.Single(UnityEngine.Object.FindObjectsOfType<BundleShopCell>());
		store.OnSigilClick();
		// One frame runs after the tab switch before the model's SigilItems are read.
		Engine.Run(1);
		var sigils = ((CurrencyPopupModel)store.StackItem.Model).SigilItems;
		Assert.Equal(new[] { ("sigils.small", "0.99") }, sigils.Select(b => (b.sku, b.displayPrice)));
		// Its cell shows the pack's text and price.
		Assert.Equal(new[] { "Pouch of sigils", "0.99" }, GuildHomeTests.Child(store, "tableView").GetComponentsInChildren<UnityEngine.UI.Text>().Select(t => t.text));
	}

	[Fact]
	public void TheStarterBundleBoughtOnceGivesItsContentsAndIsNotSoldAgain()
	{
		LogInToHome();
		int potions = SuperNovaModelManager.Instance.Get<Gamer>().ItemBalance(1);
		// The test's own store answer pays.
		BankTestHook.PurchaseAnswer = bundle => null;
		BuyTheStarterBundle();
		var player = server.Player(SELLEVAN.LCDSDK.CurrentUser.userId.ToString());
		// The server holds 500 ASC for the player and one recorded purchase of shop item 500.
		Assert.Equal(500, (int)player["asc"]);
		Assert.Equal(1, (int)player["gamer"]["shopItemPurchases"]["500"]);

		// At once the contents (master Reward rows under shop item 500) are the gamer's and the reloaded bundle tab has it sold out.
		var store = UnityEngine.Object.FindObjectsOfType<CurrencyPopupController>(true).Single();
		Engine.Run(200, () => GuildHomeTests.Child(store, "emptyBundleGameObject").activeSelf, 2);
		// Item 1's balance rose by 10 from the bundle's reward rows.
		Assert.Equal(potions + 10, SuperNovaModelManager.Instance.Get<Gamer>().ItemBalance(1));
		Assert.Empty(UnityEngine.Object.FindObjectsOfType<BundleShopCell>());
		Assert.True(GuildHomeTests.Child(store, "emptyBundleGameObject").activeSelf);
	}

	[Fact]
	public void GoldShopButtonBuysItsPackWithThePremiumCurrencyOnClientAndServer()
	{
		LogInToHome();
		int gold = SuperNovaModelManager.Instance.Get<Gamer>().Gold;
		Purchase pack = Purchase.GetGoldPurchases()[0];
		// The base class's BuyPremium grants exactly the pack's cost, and SyncBalance then syncs
		// the client's balance before the purchase.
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
		// Gold rises by the pack's Quantity on both the client and the server's stored player.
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
		// MakePurchase runs on a model that was never pushed; with no premium currency bought it
		// opens the currency popup instead, and the done callback never runs.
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
		// The expand button is the private _expandButton of the roster's expansion controller,
		// read by reflection.
		var expand = (BBButton)typeof(InventoryExpansionController).GetField("_expandButton", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(roster.invExpController);
		expand.onClick.Invoke();
		TopView<StandardPopupController>(true).OnRightButton();
	}

	[Fact]
	public void RosterExpansionBuysCommanderSlotsEachTimeItIsPressed()
	{
		LogInToHome();
		int cap = SuperNovaModelManager.Instance.Get<Gamer>().MaxCharsWithExtraSlots;
		// Purchase row 100 gives the slots one expansion adds and its cost; twice that cost is
		// bought so both expansions can be paid. For example, a cap of 50 and 5 slots gives 55,
		// then 60.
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

		// Without enough balance the expansion opens the currency popup on its Sigil tab and
		// leaves the cap unchanged.
		Assert.Equal(CurrencyPopupModel.TabCategory.Sigil, ((CurrencyPopupModel)Singleton<MVPStack>.Instance.Peek().Model).Tab);
		Assert.Equal(cap, SuperNovaModelManager.Instance.Get<Gamer>().MaxCharsWithExtraSlots);
	}
}
