/*
 * Base scene controller for selection tables. When its model changes, it starts the home music,
 * restores the saved sort and filter modes, and then calls Init, so Init can rely on both modes
 * being set. It also acts as the table's data source and lays out every cell from one prefab.
 */
using System;
using BridaFen.Common;
using BridaFen.MVP;
using UnityEngine;
using UnityEngine.UI;

public abstract class SelectionSceneController<T> : SceneController<T>, IUITableViewDataSource
    where T : TableViewModel
{
    protected override void SceneController_OnModelChanged()
    {
        SoundManager.Instance.PlayMusic(SoundManager.BGM.Home);
        CurrentSortMode = GetSavedSortMode();
        CurrentFilterMode = GetSavedFilterMode();
        Init();
    }

    public GameObject cellPrefab;
    public Text title;
    public Text itemCount;
    public DropDownButton sortButton;
    public DropDownButton filterButton;
    public Transform contents;
    public UITableView tableView;

    protected abstract void Init();

    protected virtual string CurrentSortMode { get; set; }
    protected virtual string CurrentFilterMode { get; set; }
    protected virtual string DefaultSortMode { get { return "Strongest"; } }
    protected virtual string DefaultFilterMode { get { return "None"; } }
    protected virtual string SortModeKey { get { return "CommanderSelectionSortMode"; } }
    protected virtual string FilterModeKey { get { return "CommanderSelectionFilterMode"; } }

    /// <summary>
    /// Counts the columns that fit fully: a 1000-wide table with 180-wide cells and 20 spacing
    /// gives 1000 / 200 = 5. A width below one cell plus spacing gives 0.
    /// </summary>
    public virtual int NumberOfColumns
    {
        get
        {
            var width = (tableView.transform as RectTransform).rect.width;
            return (int)(width / (GetCellWidth() + tableView.HorizontalSpacing));
        }
    }

    /// <summary>
    /// The base reports no cells; subclasses override this.
    /// </summary>
    public virtual int NumberOfCells
    {
        get
        {
            return 0;
        }
    }

    public virtual float GetCellWidth()
    {
        return cellPrefab.GetComponent<LayoutElement>().preferredWidth;
    }

    public virtual float GetCellHeightForRow(int row)
    {
        return cellPrefab.GetComponent<LayoutElement>().preferredHeight;
    }

    /// <summary>
    /// Every row uses the prefab's name as its reuse id, so all cells are interchangeable.
    /// </summary>
    public virtual string GetReusableIdForRow(int row)
    {
        return cellPrefab.name;
    }

    public virtual void InitializeCell(int row, int index, Transform cell)
    {
    }

    public virtual Transform InstantiateCell(int row, int index)
    {
        var cellGO = Instantiate(cellPrefab) as GameObject;
        return cellGO.transform;
    }

    /// <summary>
    /// An empty stored value writes the default back through SaveSortMode, which also sets
    /// CurrentSortMode, so later reads find it stored.
    /// </summary>
    protected virtual string GetSavedSortMode()
    {
        var sortMode = GetData(SortModeKey, string.Empty);

        if (string.IsNullOrEmpty(sortMode))
        {
            SaveSortMode(DefaultSortMode);
            return DefaultSortMode;
        }

        return sortMode;
    }

    protected virtual void SaveSortMode(string mode)
    {
        CurrentSortMode = mode;
        SaveData(SortModeKey, mode);
    }

    protected virtual string GetSavedFilterMode()
    {
        var filterMode = GetData(FilterModeKey, string.Empty);

        if (string.IsNullOrEmpty(filterMode))
        {
            SaveFilterMode(DefaultFilterMode);
            return DefaultFilterMode;
        }

        // Only stored values have spaces turned into underscores: a saved "ASC MAX" comes back as
        // "ASC_MAX". The default is returned unchanged.
        return filterMode.Replace(" ", "_");
    }

    protected virtual void SaveFilterMode(string mode)
    {
        CurrentFilterMode = mode;
        SaveData(FilterModeKey, mode);
    }

    protected void EmptyList()
    {
        BBUtils.DestroyAllChildren(contents.gameObject);
    }

    protected abstract void OnSort(int index, string sortMode);

    protected abstract void OnFilter(int index, string filterMode);
}
