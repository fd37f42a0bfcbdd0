using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The currency popup's gold tab: one GoldShopCell per gold pack, all sized from the one prefab.
/// </summary>
public class ShopGoldDataSource : IUITableViewDataSource
{
	private List<ThriftMasterData.Purchase> items;
	private GameObject prefab;
	private Action<int> onPurchase;

	public ShopGoldDataSource(List<ThriftMasterData.Purchase> items, GameObject prefab, Action<int> onPurchase)
	{
		this.items = items;
		this.prefab = prefab;
		this.onPurchase = onPurchase;
	}

	public float GetCellWidth() { return prefab.GetComponent<LayoutElement>().preferredWidth; }

	public float GetCellHeightForRow(int row) { return prefab.GetComponent<LayoutElement>().preferredHeight; }

	public string GetReusableIdForRow(int row) { return prefab.name; }

	public void InitializeCell(int row, int index, Transform cell)
	{
		cell.GetComponent<GoldShopCell>().Init(items[index], onPurchase);
	}

	public Transform InstantiateCell(int row, int index)
	{
		return UnityEngine.Object.Instantiate(prefab).transform;
	}

	public int NumberOfColumns { get { return 1; } }

	public int NumberOfCells { get { return items.Count; } }
}
