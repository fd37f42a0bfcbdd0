using System;
using System.Collections.Generic;
using SELLEVAN.Bank;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The currency popup's bundle tab: one BundleShopCell per bundle on sale, each with the master
/// data's ShopBundle of its SKU.
/// </summary>
public class ShopBundleDataSource : ShopDataSource<VCBundle>
{
	private Action<VCBundle> onPurchase;

	public ShopBundleDataSource(List<VCBundle> items, GameObject prefab, Action<VCBundle> onPurchase) : base(items, prefab)
	{
		this.onPurchase = onPurchase;
	}

	public override void InitializeCell(int row, int index, Transform cell)
	{
		BundleShopCell bundleCell = cell.GetComponent<BundleShopCell>();
		VCBundle item = items[index];
		bundleCell.StartCoroutine(bundleCell.Initialize(item, ThriftMasterData.ShopBundle.GetShopBundle(item.sku), onPurchase));
	}
}
