using System;
using System.Collections.Generic;
using SELLEVAN.Bank;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The currency popup's sigil tab: one cell per premium-currency pack on sale; a cell's first text
/// shows what the pack gives, its second the price, and its button buys the pack.
/// </summary>
public class ShopSigilDataSource : ShopDataSource<VCBundle>
{
	private Action<VCBundle> onPurchase;

	public ShopSigilDataSource(List<VCBundle> items, GameObject prefab, Action<VCBundle> onPurchase) : base(items, prefab)
	{
		this.onPurchase = onPurchase;
	}

	public override void InitializeCell(int row, int index, Transform cell)
	{
		VCBundle item = items[index];
		Text[] labels = cell.GetComponentsInChildren<Text>(true);
		if (labels.Length > 0)
		{
			labels[0].text = item.detail;
		}
		if (labels.Length > 1)
		{
			labels[1].text = item.displayPrice;
		}
		Button button = cell.GetComponentInChildren<Button>(true);
		if (button != null)
		{
			button.onClick.RemoveAllListeners();
			button.onClick.AddListener(() => onPurchase(item));
		}
	}
}
