using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class WidgetTests
{
	/// <summary>Five 100x40 cells in two columns; counts what the table asks of it.</summary>
	class Cells : IUITableViewDataSource
	{
		public int Created;
		public readonly List<int> Initialized = new List<int>();
		public int NumberOfColumns { get { return 2; } }
		public int NumberOfCells { get; set; } = 5;
		public float GetCellWidth() { return 100f; }
		public float GetCellHeightForRow(int row) { return 40f; }
		public string GetReusableIdForRow(int row) { return "cell"; }
		public void InitializeCell(int row, int index, Transform cell) { Initialized.Add(index); }
		public Transform InstantiateCell(int row, int index) { Created++; return new GameObject("cell" + index).transform; }
	}

	[Fact]
	public void TableViewBuildsOneCellPerIndexInRowsAndReusesThemOnReload()
	{
		Program.Start("SplashScene");
		var table = new GameObject("table").AddComponent<UITableView>();
		table.HorizontalSpacing = 10f;
		var cells = new Cells();
		table.DataSource = cells;
		// The cells are built at the end of the frame, once the caller has set up what they read.
		Assert.Equal(0, table.transform.childCount);
		Engine.Run(1);

		Assert.Equal(5, table.transform.childCount);
		Assert.Equal(new[] { 0, 1, 2, 3, 4 }, cells.Initialized.ToArray());
		// Cell 3 sits in row 1, column 1.
		Assert.Equal(new Vector3(110f, -40f, 0f), table.transform.GetChild(3).localPosition);
		Assert.Equal(120f, ((RectTransform)table.transform).sizeDelta.y);

		cells.NumberOfCells = 2;
		table.ReloadData();
		Assert.Equal(5, cells.Created);
		Assert.Equal(2, table.transform.childCount);
	}

	[Fact]
	public void ButtonClickReachesItsListenerOnlyWhileInteractable()
	{
		Program.Start("SplashScene");
		var button = new GameObject("button").AddComponent<BBButton>();
		int clicks = 0;
		button.onClick.AddListener(() => clicks++);

		button.OnPointerClick(null);
		button.interactable = false;
		button.OnPointerClick(null);

		Assert.Equal(1, clicks);
	}
}
