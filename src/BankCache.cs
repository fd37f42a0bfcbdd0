using System;
using System.Collections.Generic;
using SELLEVAN;
using SELLEVAN.Bank;
using SELLEVAN.Bank.Datastore;
using ThriftMasterData;

/// <summary>
/// The store's bundles as the publisher's bank last listed them; a shop item of the master data
/// is on sale when one of its SKUs is among them.
/// </summary>
public class BankCache
{
	private List<VCBundle> bundles = new List<VCBundle>();

	public void Refresh(Action<SELLEVANError> onDone)
	{
		BankDatastore.GetBundles((list, error) =>
		{
			if (error == null)
			{
				bundles = list;
			}
			if (onDone != null)
			{
				onDone(error);
			}
		});
	}

	public VCBundle GetBundleFromShopItemId(int shopItemId)
	{
		ShopItem item;
		var masterData = BridaFen.Common.SuperNovaModelManager.Instance.Get<MasterData>();
		if (masterData == null || masterData.ShopItem == null || !masterData.ShopItem.TryGetValue(shopItemId, out item) || item.Skus == null)
		{
			return null;
		}
		return bundles.Find(b => item.Skus.Contains(b.sku));
	}
}
