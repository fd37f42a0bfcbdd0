/*
 * Keeps a small window of reusable cells over a model's items in an NGUI grid. ReloadItems fills
 * about NumOfLines lines of cells, and each Update checks whether the first and last children are
 * visible in the panel. When only one end is visible, cells are removed from the other end and new
 * items are requested for the visible end. When both ends are visible, one more line is appended.
 * _min and _max track the model index range shown, and extra cells sit outside that range. Cell
 * positions are computed by hand from the neighbouring cell, and looping wraps indices around
 * ItemCount.
 */
using UnityEngine;
using System.Collections.Generic;

public class ReusableGrid : MonoBehaviour
{
    /// <summary>
    /// Must be set before ReloadItems or any SortMode change. Update does nothing while it is null.
    /// </summary>
    public IReusableGridModel Model { get; set; }
    [SerializeField] private UIGrid _grid;
    [SerializeField] private UIScrollView _scrollView;

    private string _sortMode;

    [SerializeField] private bool _isLooping;
    /// <summary>
    /// _min is the model index of the first shown item and _max is one past the last. In looping
    /// mode _min may go negative.
    /// </summary>
    private int _min;
    private int _max;

    /// <summary>
    /// Cells added through AddExtraCell are never handed back to the model. They survive
    /// RemoveAllItems, and only Clear destroys them.
    /// </summary>
    private List<GameObject> _extraCells = new List<GameObject>();

    public string SortMode
    {
        get { return _sortMode; }
        set
        {
            // Assigning the current value does nothing, so the grid reloads only on a real change.
            if (_sortMode != value)
            {
                _sortMode = value;
                ReloadItems();
            }
        }
    }

    public void ReloadItems()
    {
        RemoveAllItems();

        List<Transform> items = GetChildren(_grid.transform);
        int index = 0;
        // An empty grid asks for full lines, maxPerLine * NumOfLines. Otherwise the slot of the
        // last remaining child, normally an extra cell, is subtracted. For example, with 4 per
        // line, 3 lines and the last extra in slot 1, the grid asks for 12 - 2 = 10 items.
        int count = items.Count == 0 ? _grid.maxPerLine * Model.NumOfLines : _grid.maxPerLine * Model.NumOfLines - (FindIndexInGridLine(items[items.Count - 1]) + 1);
        if (GetAvailableRange(ref index, ref count))
        {
            // _max was reset to 0 by RemoveAllItems, so it ends as the number of items actually
            // added.
            _max += AddRangeToGrid(index, count, false);
        }

        Recenter();
    }

    public void RemoveAllItems()
    {
        _min = 0;
        _max = 0;

        // The loop walks backwards because each removal detaches a child and shifts the indices of
        // the later ones.
        for (int i = _grid.transform.childCount - 1; i >= 0; --i)
        {
            Transform child = _grid.transform.GetChild(i);
            GameObject go = child.gameObject;

            if (_extraCells.Contains(go))
            {
                continue;
            }

            RemoveFromGrid(go);
        }

        _scrollView.ResetPosition();
    }

    public bool AddExtraCell(GameObject extra, bool addToFront)
    {
        // A duplicate is rejected with false and is not added twice.
        if (_extraCells.Contains(extra))
        {
            return false;
        }

        _extraCells.Add(extra);
        // The extra cell is positioned like any other cell but is not counted in _min or _max.
        AddToGrid(extra, addToFront);
        return true;
    }

    public void Clear()
    {
        RemoveAllItems();

        foreach (GameObject extra in _extraCells)
        {
            Destroy(extra);
        }
        _extraCells.Clear();
    }

    void Update()
    {
        // With no model or no children there is nothing to measure or balance.
        if (Model == null || _grid.transform.childCount <= 0) { return; }

        List<Transform> rowChildren = GetChildren(_grid.transform);
        bool isFirstChildinRowVisible = IsCellVisibleInGrid(rowChildren[0]);
        bool isLastChildinRowVisible = IsCellVisibleInGrid(rowChildren[rowChildren.Count - 1]);
        // When exactly one end is visible, the content has been scrolled toward that end.
        if (isFirstChildinRowVisible != isLastChildinRowVisible)
        {
            if (isFirstChildinRowVisible)
            {
                // Moves cells from the back to the front. The count clears the partial last line
                // and adds extra lines. For example, with the last cell in slot 2, 4 per line and
                // 1 additional line, 3 + 4 = 7 cells move.
                BalanceBackToFront(FindIndexInGridLine(rowChildren[rowChildren.Count - 1]) + 1 + _grid.maxPerLine * Model.NumOfAdditionalLinesToBalance);
            }
            else if (isLastChildinRowVisible)
            {
                // Moves cells from the front to the back. The count completes the first line and
                // adds extra lines. For example, with the first cell in slot 1, 4 per line and 1
                // additional line, 3 + 4 = 7 cells move.
                BalanceFrontToBack(_grid.maxPerLine - FindIndexInGridLine(rowChildren[0]) + _grid.maxPerLine * Model.NumOfAdditionalLinesToBalance);
            }
        }
        else if (isFirstChildinRowVisible)
        {
            if (isLastChildinRowVisible)
            {
                // When both ends are visible, the content is shorter than the panel, so one more
                // line is appended from _max. When neither end is visible, nothing changes.
                int index = _max;
                int count = _grid.maxPerLine;
                if (GetAvailableRange(ref index, ref count))
                {
                    _max += AddRangeToGrid(index, count, false);
                }
            }
        }
    }

    /// <summary>
    /// Normalises index and clamps count in place; returns false when nothing can be shown. With
    /// looping, the index wraps into 0..ItemCount-1, for example -1 with 10 items becomes 9.
    /// An ItemCount of zero returns false.
    /// </summary>
    private bool GetAvailableRange(ref int index, ref int count)
    {
        if (Model.ItemCount <= 0) { return false; }
        if (_isLooping)
        {
            if (index >= Model.ItemCount)
            {
                index = index % Model.ItemCount;
            }
            else if(index < 0)
            {
                // Exact negative multiples reach 0 through the final modulo: -10 with 10 items
                // gives 10 - 0 = 10, and 10 % 10 = 0.
                index = ((Mathf.Abs(Model.ItemCount - Mathf.Abs(index % Model.ItemCount))) % Model.ItemCount);
            }
        }

        if (index < 0 || count <= 0 || index >= Model.ItemCount) { return false; }

        // Without looping, count is cut to what remains. For example, index 8 and count 4 with 10
        // items gives count 2.
        if (!_isLooping && (index + count >= Model.ItemCount))
        {
            count = Model.ItemCount - index;
        }

        return true;
    }

    private void BalanceBackToFront(int num)
    {
        // Without looping there is nothing before model index 0 to bring in.
        if (!_isLooping && _min <= 0) { return; }

        // The range starts num items before _min, and without looping it is floored at 0 and
        // capped at _min items. For example, _min 3 and num 7 give index 0 and count 3.
        int index = Mathf.Clamp(_min - num, (_isLooping == true) ? int.MinValue : 0, int.MaxValue);
        int count = !_isLooping ? Mathf.Min(_min, num) : num;

        if (GetAvailableRange(ref index, ref count))
        {
            // The same number of cells leaves the back as will enter the front, so the grid keeps
            // its size. _max drops only by model cells, because extra cells are not counted.
            _max -= RemoveFromGridBack(count);
            // _min falls by the number of items actually added.
            _min = Mathf.Clamp(_min - AddRangeToGrid(index, count, true), (_isLooping == true) ? int.MinValue : 0, int.MaxValue);
        }

        // When the range starts at model index 0, extra cells are reactivated and put back in
        // front. Because each one becomes the first sibling, they end up in reverse list order.
        if (index == 0 && _extraCells.Count > 0)
        {
            foreach (GameObject go in _extraCells)
            {
                go.SetActive(true);
                AddToGrid(go, true);
            }
        }
    }

    private void BalanceFrontToBack(int num)
    {
        int index = _max;
        int count = num;

        if (GetAvailableRange(ref index, ref count))
        {
            // Front cells are removed first. _min advances only by model cells, while extra cells
            // are hidden and detached without being counted.
            _min += RemoveFromGridFront(count);
            // In looping mode _max can grow past ItemCount, and GetAvailableRange wraps the start
            // index back into range.
            _max += AddRangeToGrid(index, count, false);
        }
    }

    private int RemoveFromGridFront(int num)
    {
        int removed = 0;
        // num must not exceed the child count, because List.GetRange throws otherwise.
        foreach (Transform t in GetChildren(_grid.transform).GetRange(0, num))
        {
            if (RemoveFromGrid(t.gameObject))
            {
                ++removed;
            }
        }
        return removed;
    }

    private int RemoveFromGridBack(int num)
    {
        int removed = 0;
        // The range is the last num children. The count returned excludes extra cells, so it
        // matches the change in _min or _max.
        foreach (Transform t in GetChildren(_grid.transform).GetRange(_grid.transform.childCount - num, num))
        {
            if (RemoveFromGrid(t.gameObject))
            {
                ++removed;
            }
        }
        return removed;
    }

    private bool RemoveFromGrid(GameObject go)
    {
        if (_extraCells.Contains(go))
        {
            // Extra cells are only detached and hidden so they can be added again later. Returning
            // false tells callers not to count them.
            go.transform.parent = null;
            go.SetActive(false);
            return false;
        }

        go.transform.parent = null;
        // Model cells are detached and then passed back to the model through RemoveItem.
        Model.RemoveItem(go);
        return true;
    }

    private List<Transform> GetChildren(Transform t)
    {
        // A snapshot list lets callers detach children while iterating over it.
        var list = new List<Transform>();
        foreach (Transform child in t)
        {
            list.Add(child);
        }
        return list;
    }

    /// <summary>
    /// The slot within a line is derived from local position divided by cell size, which assumes
    /// slot 0 sits at coordinate 0. Other arrangements return -1.
    /// </summary>
    private int FindIndexInGridLine(Transform t)
    {
        switch (_grid.arrangement)
        {
            case UIGrid.Arrangement.Horizontal:
                return FindIndexInGridLineHorizontal(t);
            case UIGrid.Arrangement.Vertical:
                return FindIndexInGridLineVertical(t);
            default:
                return -1;
        }
    }

    private int FindIndexInGridLineHorizontal(Transform t)
    {
        int x = Mathf.RoundToInt(t.localPosition.x);
        if (x == 0)
        {
            return 0;
        }

        // The division is in floating point and then rounded, so x 300 with cellWidth 150 gives
        // slot 2.
        return Mathf.RoundToInt(x / _grid.cellWidth);
    }

    private int FindIndexInGridLineVertical(Transform t)
    {
        int y = Mathf.RoundToInt(t.localPosition.y);
        if (y == 0)
        {
            return 0;
        }

        // Lines grow downward, so y is negated: y -300 with cellHeight 150 gives slot 2.
        return Mathf.RoundToInt(-y / _grid.cellHeight);
    }

    private int AddRangeToGrid(int index, int count, bool addToFront)
    {
        int added = 0;
        // Front items are stacked and popped so the model order survives repeated first-sibling
        // inserts. For example, A, B, C are popped as C, B, A, and each becomes first, which
        // leaves A, B, C.
        var forPush = new Stack<GameObject>();
        var counter = index;
        foreach (var item in GetItemsFromModel(index, count))
        {
            counter ++;
            if (addToFront)
            {
                forPush.Push(item);
            }
            else
            {
                AddToGrid(item, addToFront);
                ++added;
            }
        }

        while (forPush.Count > 0)
        {
            AddToGrid(forPush.Pop(), addToFront);
            ++added;
        }

        return added;
    }

    private IEnumerable<GameObject> GetItemsFromModel(int index, int count)
    {
        if (!_isLooping)
        {
            return Model.GetItems(SortMode, index, count);
        }

        // Requires ItemCount above zero, which GetAvailableRange has already checked.
        index = index % Model.ItemCount;

        var gos = new List<GameObject>();
        while (gos.Count < count)
        {
            // available is the end index wanted. If it reaches ItemCount, the rest of the list is
            // taken and the index wraps to 0. For example, with 10 items, index 8 and count 5,
            // items 8 and 9 are taken, then 0 to 2. A count above ItemCount requests the model
            // indices again.
            var available = index + (count - gos.Count);
            if (available >= Model.ItemCount)
            {
                gos.AddRange(Model.GetItems(SortMode, index, Model.ItemCount - index));
                index = 0;
            }
            else
            {
                gos.AddRange(Model.GetItems(SortMode, index, available - index));
            }
        }
        return gos;
    }

    private void AddToGrid(GameObject go, bool addToFront)
    {
        // 親がscroll viewの場合は入れ子になるのでUIDragScrollViewつける
        var ui_button = go.GetComponentInChildren<UIButton>();
        // Each cell must have a UIButton in its hierarchy. The drag component is added once,
        // reused afterwards, and always pointed at this grid's scroll view.
        var uiscroll = ui_button.gameObject.GetComponent<UIDragScrollView>();
        if (uiscroll == null) { uiscroll = ui_button.gameObject.AddComponent<UIDragScrollView>(); }
        uiscroll.scrollView = _scrollView;

        if (addToFront)
        {
            AddToGridFront(go);
        }
        else
        {
            AddToGridBack(go);
        }
    }

    private void AddToGridFront(GameObject add)
    {
        if (_grid.transform.childCount == 0)
        {
            AddFirstItemToGrid(add);
            return;
        }

        Transform first = _grid.transform.GetChild(0);
        // The first child's slot is read before inserting, because afterwards child 0 is the new
        // cell.
        int firstIndexInLine = FindIndexInGridLine(first);

        add.transform.parent = _grid.transform;
        add.transform.localScale = Vector3.one;
        // Sibling order is kept equal to visual order, since Update and the removal helpers treat
        // child 0 and the last child as the two ends.
        add.transform.SetAsFirstSibling();

        switch (_grid.arrangement)
        {
            case UIGrid.Arrangement.Horizontal:
                AddToGridFrontHorizontal(add, first, firstIndexInLine);
                break;
            case UIGrid.Arrangement.Vertical:
                AddToGridFrontVertical(add, first, firstIndexInLine);
                break;
        }
    }

    private void AddToGridBack(GameObject add)
    {
        if (_grid.transform.childCount == 0)
        {
            AddFirstItemToGrid(add);
            return;
        }

        int count = _grid.transform.childCount;
        Transform last = _grid.transform.GetChild(count - 1);
        // The last child's slot is read before the new cell is parented, because afterwards the
        // new cell is the last child.
        int lastIndexInLine = FindIndexInGridLine(last);

        add.transform.parent = _grid.transform;
        add.transform.localScale = Vector3.one;

        switch (_grid.arrangement)
        {
            case UIGrid.Arrangement.Horizontal:
                AddToGridBackHorizontal(add, last, lastIndexInLine);
                break;
            case UIGrid.Arrangement.Vertical:
                AddToGridBackVertical(add, last, lastIndexInLine);
                break;
        }
    }

    /// <summary>
    /// Horizontal Sort首位に追加 
    /// </summary>
    private void AddToGridFrontHorizontal(GameObject add, Transform first, int firstIndexInLine)
    {
        if (firstIndexInLine == 0)
        {
            // A first cell in slot 0 sends the new cell to the last slot of the line above. For
            // example, with 4 per line and cellWidth 100, it goes x + 300 and y + cellHeight.
            add.transform.localPosition = first.localPosition + Vector3.right * _grid.cellWidth * (_grid.maxPerLine - 1) + Vector3.up * _grid.cellHeight;
        }
        else
        {
            add.transform.localPosition = first.localPosition + Vector3.left * _grid.cellWidth;
        }	
    }
    
    /// <summary>
    /// Vertical Sort首位に追加 
    /// </summary>
    private void AddToGridFrontVertical(GameObject add, Transform first, int firstIndexInLine)
    {
        if (firstIndexInLine == 0)
        {
            // A first cell in slot 0 sends the new cell to the bottom slot of the previous column,
            // one cellWidth left and maxPerLine - 1 cells down.
            add.transform.localPosition = first.localPosition + Vector3.left * _grid.cellWidth + Vector3.down * _grid.cellHeight * (_grid.maxPerLine - 1);
        }
        else
        {
            add.transform.localPosition = first.localPosition + Vector3.up * _grid.cellHeight;
        }	
    }

    /// <summary>
    /// Horizontal Sort最後尾に追加 
    /// </summary>
    private void AddToGridBackHorizontal(GameObject add, Transform last, int lastIndexInLine)
    {
        if (lastIndexInLine >= _grid.maxPerLine - 1)
        {
            // A last cell in the final slot wraps the new cell to slot 0 of the next line below.
            // Otherwise the new cell goes one cell to the right.
            add.transform.localPosition = last.localPosition + Vector3.left * _grid.cellWidth * (_grid.maxPerLine - 1) + Vector3.down * _grid.cellHeight;
        }
        else
        {
            add.transform.localPosition = last.localPosition + Vector3.right * _grid.cellWidth;
        }
    }

    /// <summary>
    /// VERTICAL Sort最後尾に追加 
    /// </summary>
    private void AddToGridBackVertical(GameObject add, Transform last, int lastIndexInLine)
    {
        if (lastIndexInLine >= _grid.maxPerLine - 1)
        {
            // A last cell in the final slot starts a new column to the right at the top slot.
            add.transform.localPosition = last.localPosition + Vector3.right * _grid.cellWidth + Vector3.up * _grid.cellHeight * (_grid.maxPerLine - 1);
        }
        else
        {
            add.transform.localPosition = last.localPosition + Vector3.down * _grid.cellHeight;
        }
    }

    private void AddFirstItemToGrid(GameObject go)
    {
        go.transform.parent = _grid.transform;
        go.transform.localScale = Vector3.one;
        // With no neighbour to position against, the grid's own Reposition lays out the first
        // cell. The scroll view is then reset, and its origin is recorded through BBUIScrollView,
        // which the scroll view must carry.
        _grid.Reposition();
        _scrollView.ResetPosition();
        
        var scrollView = _scrollView.GetComponent<BBUIScrollView>();
        scrollView.SetOrigin();
    }

    private bool IsCellVisibleInGrid(Transform t)
    {
        // The grid's own UIPanel is used, or else the nearest parent panel. Without any panel, the
        // cell counts as not visible.
        UIPanel panel = _grid.GetComponent<UIPanel>();
        if (panel == null) { panel = NGUITools.FindInParents<UIPanel>(_grid.transform); }
        if (panel == null) { return false; }

        // The cell's four corners lie half a cell around its local centre. They are converted from
        // grid space to world space before the panel is asked whether they are visible.
        Vector3 topLeft = t.localPosition + Vector3.left * (_grid.cellWidth / 2f) + Vector3.up * (_grid.cellHeight / 2f);
        Vector3 topRight = t.localPosition + Vector3.right * (_grid.cellWidth / 2f) + Vector3.up * (_grid.cellHeight / 2f);
        Vector3 bottomLeft = t.localPosition + Vector3.left * (_grid.cellWidth / 2f) + Vector3.down * (_grid.cellHeight / 2f);
        Vector3 bottomRight = t.localPosition + Vector3.right * (_grid.cellWidth / 2f) + Vector3.down * (_grid.cellHeight / 2f);
        return panel.IsVisible(_grid.transform.TransformPoint(topLeft), _grid.transform.TransformPoint(topRight), _grid.transform.TransformPoint(bottomLeft), _grid.transform.TransformPoint(bottomRight));
    }

    private void Recenter()
    {
        // Recentering happens only when a UICenterOnChild is present.
        var center = _scrollView.GetComponent<UICenterOnChild>();
        if (center != null)
        {
            center.Recenter();
        }
    }
}
