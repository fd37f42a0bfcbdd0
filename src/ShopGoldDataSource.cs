using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The currency popup's gold tab: one GoldShopCell per gold pack, all sized from the one prefab.
/// </summary>
public class ShopGoldDataSource : ShopDataSource<ThriftMasterData.Purchase>
{
	private Action<int> onPurchase;

	public ShopGoldDataSource(List<ThriftMasterData.Purchase> items, GameObject prefab, Action<int> onPurchase) : base(items, prefab)
	{
		this.onPurchase = onPurchase;
	}

	public override void InitializeCell(int row, int index, Transform cell)
	{
		cell.GetComponent<GoldShopCell>().Init(items[index], onPurchase);
	}
}
