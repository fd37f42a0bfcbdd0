using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A currency popup tab's table: one cell per item, every cell made from and sized like the one
/// prefab; the tab fills a cell from its item.
/// </summary>
public abstract class ShopDataSource<T> : IUITableViewDataSource
{
	protected readonly List<T> items;
	private readonly GameObject prefab;

	protected ShopDataSource(List<T> items, GameObject prefab)
	{
		this.items = items;
		this.prefab = prefab;
	}

	public float GetCellWidth() { return prefab.GetComponent<LayoutElement>().preferredWidth; }

	public float GetCellHeightForRow(int row) { return prefab.GetComponent<LayoutElement>().preferredHeight; }

	public string GetReusableIdForRow(int row) { return prefab.name; }

	public abstract void InitializeCell(int row, int index, Transform cell);

	public Transform InstantiateCell(int row, int index)
	{
		return UnityEngine.Object.Instantiate(prefab).transform;
	}

	public int NumberOfColumns { get { return 1; } }

	public int NumberOfCells { get { return items.Count; } }
}
