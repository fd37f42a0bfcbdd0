/*
 * Builds the sort and filter options a selection table offers. It takes each base mode from the
 * subclass and skips any whose name is in the matching ignore list; a null list skips nothing.
 * Both are lazy, so each enumeration reads the base modes and ignore lists again.
 */
using System.Collections.Generic;
using BridaFen.Common;

public abstract class SelectionTableViewModel<T> : TableViewModel
{
    public float ScrollPosition = 1.0f;
    /// <summary>
    /// Null by default, so every base mode is offered.
    /// </summary>
    public virtual string[] IgnoredFilterModes { get { return null; } }
    public virtual string[] IgnoredSortModes { get { return null; } }

    public virtual IEnumerable<SortMode> SortModes
    {
        get
        {
            foreach (var mode in BaseSortModes)
            {
                if (IgnoredSortModes != null && IgnoredSortModes.ContainsItem(mode.Name))
                    continue;
                yield return mode;
            }
        }
    }

    public virtual IEnumerable<FilterMode> FilterModes
    {
        get
        {
            foreach (var mode in BaseFilterModes)
            {
                if (IgnoredFilterModes != null && IgnoredFilterModes.ContainsItem(mode.Name))
                    continue;
                yield return mode;
            }
        }
    }

    protected abstract IEnumerable<SortMode> BaseSortModes { get; }
    protected abstract IEnumerable<FilterMode> BaseFilterModes { get; }
    
    public abstract List<T> GetItems(string sortMode, string filterMode);
    public abstract void SortList(ref List<T> list, string sortMode);
    public abstract List<T> GetFilteredList(string filterMode);
    public abstract string ItemCountText { get; }
}
