using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A scrolling grid of cells. The data source says how many cells there are, how many columns,
/// and how big they are; cell i sits in row i / NumberOfColumns. Cells are laid out from the top
/// left of the content (the ScrollRect's content when there is one), and on a reload the old cells
/// are kept by their reuse id and handed out again before new ones are instantiated.
/// </summary>
public class UITableView : MonoBehaviour
{
	[SerializeField]
	private float horizontalSpacing;
	[SerializeField]
	private float verticalSpacing;

	private IUITableViewDataSource dataSource;
	private bool reloadPending;
	private readonly List<KeyValuePair<string, Transform>> cells = new List<KeyValuePair<string, Transform>>();

	public float HorizontalSpacing
	{
		get { return horizontalSpacing; }
		set { horizontalSpacing = value; }
	}

	public float VerticalSpacing
	{
		get { return verticalSpacing; }
		set { verticalSpacing = value; }
	}

	/// <summary>
	/// Setting a data source reloads the table from it at the end of the frame, once the caller
	/// has finished setting up what its cells read.
	/// </summary>
	public IUITableViewDataSource DataSource
	{
		get { return dataSource; }
		set
		{
			dataSource = value;
			reloadPending = true;
		}
	}

	/// <summary>
	/// How far the content is scrolled down from the top; 0 is the top.
	/// </summary>
	public float ScrollY
	{
		get { return Content.anchoredPosition.y; }
		set { Content.anchoredPosition = new Vector2(Content.anchoredPosition.x, value); }
	}

	private RectTransform Content
	{
		get
		{
			ScrollRect scroll = GetComponent<ScrollRect>();
			if (scroll != null && scroll.content != null)
			{
				return scroll.content;
			}
			return (RectTransform)transform;
		}
	}

	private void LateUpdate()
	{
		if (reloadPending)
		{
			ReloadData();
		}
	}

	/// <summary>
	/// Asks the data source for every cell again and lays them out.
	/// </summary>
	public void ReloadData()
	{
		reloadPending = false;
		var unused = new List<KeyValuePair<string, Transform>>(cells);
		cells.Clear();

		RectTransform content = Content;
		float y = 0f;
		if (dataSource != null)
		{
			int columns = Mathf.Max(1, dataSource.NumberOfColumns);
			int count = dataSource.NumberOfCells;
			float width = dataSource.GetCellWidth();
			for (int index = 0; index < count; ++index)
			{
				int row = index / columns;
				int column = index % columns;
				if (column == 0 && row > 0)
				{
					y += dataSource.GetCellHeightForRow(row - 1) + verticalSpacing;
				}

				string id = dataSource.GetReusableIdForRow(row);
				Transform cell = TakeUnused(unused, id);
				if (cell == null)
				{
					cell = dataSource.InstantiateCell(row, index);
				}
				cell.SetParent(content, false);
				cell.gameObject.SetActive(true);
				cell.localPosition = new Vector3(column * (width + horizontalSpacing), -y, 0f);
				cells.Add(new KeyValuePair<string, Transform>(id, cell));
				dataSource.InitializeCell(row, index, cell);
			}
			if (count > 0)
			{
				y += dataSource.GetCellHeightForRow((count - 1) / columns);
			}
		}
		content.sizeDelta = new Vector2(content.sizeDelta.x, y);

		foreach (var pair in unused)
		{
			if (pair.Value != null)
			{
				pair.Value.SetParent(null);
				Destroy(pair.Value.gameObject);
			}
		}
	}

	private static Transform TakeUnused(List<KeyValuePair<string, Transform>> unused, string id)
	{
		for (int i = 0; i < unused.Count; ++i)
		{
			if (unused[i].Key == id && unused[i].Value != null)
			{
				Transform cell = unused[i].Value;
				unused.RemoveAt(i);
				return cell;
			}
		}
		return null;
	}
}
