using System;
using System.Collections.Generic;
using BridaFen.Common;
using SELLEVAN.Bank;
using ThriftMasterData;

/// <summary>
/// The currency popup's model: the tab shown (a tab change tells the subscribers), the packs of each
/// tab and what to run when the popup closes after a purchase or without one.
/// </summary>
public class CurrencyPopupModel : BridaFen.MVP.PopupModel
{
	public enum TabCategory
	{
		Bundle,
		Sigil,
		Gold
	}

	/// <summary>
	/// The tab to open on, and the shop item id of a bundle to show at once (0: none).
	/// </summary>
	public class Config
	{
		public TabCategory TabCategory { get; set; }
		public int ItemId { get; set; }
	}

	private TabCategory tab;
	private Config config;
	private event Action onTabChanged;

	public CurrencyPopupModel(List<Purchase> goldItems, Config config, Action onPurchaseComplete, Action onPurchaseCancel)
	{
		scene = BridaFen.MVP.SceneName.CurrencyPopupScene;
		GoldItems = goldItems ?? new List<Purchase>();
		this.config = config ?? new Config();
		tab = this.config.TabCategory;
		OnPurchaseComplete = onPurchaseComplete;
		OnPurchaseCancel = onPurchaseCancel;
	}

	public Action OnPurchaseComplete { get; private set; }

	public Action OnPurchaseCancel { get; private set; }

	public List<Purchase> GoldItems { get; private set; }

	public TabCategory Tab
	{
		get { return tab; }
		set
		{
			tab = value;
			if (onTabChanged != null)
			{
				onTabChanged();
			}
		}
	}

	public void RegisterSubscriber(Action subscriber)
	{
		onTabChanged += subscriber;
	}

	/// <summary>
	/// The bundles on sale (valid now and listed by the bank), in their home order.
	/// </summary>
	public List<VCBundle> BundleItems
	{
		get
		{
			var items = new List<VCBundle>();
			foreach (ShopBundle bundle in ShopBundle.GetAllAvailableBundles(false))
			{
				items.Add(Singleton<SELLEVANController>.Instance.BankCache.GetBundleFromShopItemId(bundle.ShopItemId));
			}
			return items;
		}
	}

	/// <summary>
	/// The premium-currency packs of the master data that the bank lists, in their order.
	/// </summary>
	public List<VCBundle> SigilItems
	{
		get
		{
			var packs = new List<ShopAsc>(SuperNovaModelManager.Instance.Get<MasterData>().ShopAsc.Values);
			packs.Sort((a, b) => a.Order.CompareTo(b.Order));
			var items = new List<VCBundle>();
			foreach (ShopAsc pack in packs)
			{
				VCBundle item = Singleton<SELLEVANController>.Instance.BankCache.GetBundleFromShopItemId(pack.ShopItemId);
				if (item != null)
				{
					items.Add(item);
				}
			}
			return items;
		}
	}

	/// <summary>
	/// The detail of the bundle the popup was opened for, when it is on sale; otherwise null.
	/// </summary>
	public BundleDetailPopupModel.Config GetDataForBundleDetails()
	{
		if (config.ItemId == 0 || tab != TabCategory.Bundle)
		{
			return null;
		}
		ShopBundle shopBundle = SuperNovaModelManager.Instance.Get<MasterData>().ShopBundle.TryGetValue(config.ItemId);
		if (shopBundle == null || !shopBundle.IsValid)
		{
			return null;
		}
		VCBundle item = Singleton<SELLEVANController>.Instance.BankCache.GetBundleFromShopItemId(shopBundle.ShopItemId);
		return item == null ? null : new BundleDetailPopupModel.Config(item, shopBundle);
	}

	/// <summary>
	/// After a bank purchase: the balance, the bank's list and the gamer (the refresh brings its
	/// purchases and the bundle's rewards) are read again, then onDone runs.
	/// </summary>
	public void CompleteBankTransaction(Action onDone)
	{
		ASCBalance.SyncBalance(true, balance =>
		{
			Singleton<SELLEVANController>.Instance.BankCache.Refresh(error =>
			{
				BBRequest.Instance.Get<BridaFen.Supernova.Client.SupernovaResponseData<GamerRefreshResponse>>("/gamer/refresh", response =>
				{
					if (onDone != null)
					{
						onDone();
					}
				});
			});
		});
	}

	/// <summary>
	/// A bundle's rewards are the reward rows under its shop item id.
	/// </summary>
	public static long RewardId(ShopBundle shopBundle)
	{
		return shopBundle.ShopItemId;
	}
}
