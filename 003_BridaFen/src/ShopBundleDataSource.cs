using System;
using System.Collections.Generic;
using SELLEVAN.Bank;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The currency popup's bundle tab: one BundleShopCell per bundle on sale, each with the master
/// data's ShopBundle of its SKU.
/// </summary>
public class ShopBundleDataSource : IUITableViewDataSource
{
	private List<VCBundle> items;
	private GameObject prefab;
	private Action<VCBundle> onPurchase;

	public ShopBundleDataSource(List<VCBundle> items, GameObject prefab, Action<VCBundle> onPurchase)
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
		BundleShopCell bundleCell = cell.GetComponent<BundleShopCell>();
		VCBundle item = items[index];
		bundleCell.StartCoroutine(bundleCell.Initialize(item, ThriftMasterData.ShopBundle.GetShopBundle(item.sku), onPurchase));
	}

	public Transform InstantiateCell(int row, int index)
	{
		return UnityEngine.Object.Instantiate(prefab).transform;
	}

	public int NumberOfColumns { get { return 1; } }

	public int NumberOfCells { get { return items.Count; } }
}
