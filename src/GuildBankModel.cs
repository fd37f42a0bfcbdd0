/*
 * Backs a guild bank screen that works in two modes, buying from the guild's stock or donating
 * from the player's own inventory, and keeps a separate filter and sort choice for each mode. A
 * refresh rebuilds ItemList, locally for donating or from the server for buying, then raises
 * OnItemListChanged with a factory that the view calls to build the table data source. That data
 * source shares the model's selection list, so adding or removing a selection and then calling
 * UpdateInteractable keeps cell states in step. Donating or buying asks for confirmation through
 * OnConfirmAction, posts the selection as hand-built JSON and refreshes the list on success.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public partial class GuildBankModel
{
    /// <summary>
    /// Every event starts with an empty delegate, so the model can raise it with no null check even
    /// when the view has not subscribed.
    /// </summary>
    public event Action<int, string> OnApplicationError = delegate { };
    public event StageChangedDelegate OnStateChanged = delegate { };
    public event ItemListChangedDelegate OnItemListChanged = delegate { };
    public event SelectedChangedDelegate OnSelectedChanged = delegate { };
    public event Action<string, string, Action> OnConfirmAction = delegate { };
    public event Action OnNotEnoughGold = delegate { };

    public Guild Guild { get; private set; }
    public Gamer Gamer { get { return BridaFen.Common.SuperNovaModelManager.Instance.Get<Gamer>(); } }
    public GamerGuild GamerGuild { get { return BridaFen.Common.SuperNovaModelManager.Instance.Get<GamerGuild>(); } }
    public List<GuildBankItem> ItemList { get; private set; }
    /// <summary>
    /// FindAll returns a new list, so sorting this result never reorders ItemList itself.
    /// </summary>
    public List<GuildBankItem> FilteredItemList { get { return ItemList.FindAll(item => CurrentConfig.filterMode.Filter(item)); } }

    public GamerGuildBank BankStats { get { return GamerGuild.BankStats; } }
    /// <summary>
    /// Each read filters and sorts afresh with the current mode's settings, so callers get a new
    /// list every time.
    /// </summary>
    public List<GuildBankItem> SortedFilteredItemList { get { List<GuildBankItem> filtered = FilteredItemList; filtered.Sort((a, b) => { return CurrentConfig.sortMode.Sort(a, b); }); return filtered; } }

    /// <summary>
    /// Buying allows one selection at a time. Otherwise the limit comes from master data, and
    /// int.Parse throws if that value is not an integer.
    /// </summary>
    public int MaxSelectable { get { return State != BankState.Buy ? int.Parse(ThriftMasterData.KeyValue.GetValue("max_multi_dismiss")) : 1; } }

    private List<GuildBankItem> _selectedBankItems;
    private GuildBankDataSource _dataSource;
    private StateSettings[] _stateSettings;

    private BankState _state;
    public BankState State
    {
        get { return _state; }
        // The event fires on every assignment, even when the value is unchanged, and it reports
        // the filter and sort of the new state, because CurrentConfig is indexed by State.
        set
        {
            _state = value;
            OnStateChanged(_state, FilterModeNames, CurrentConfig.filterMode.Name, SortModeNames, CurrentConfig.sortMode.Name);
        }
    }

    public int SelectedSaleAmount
    {
        get
        {
            int total = 0;
            // Unit price times the selected quantity, summed; the price table depends on State.
            // Example: prices 10 and 4 with quantities 3 and 1 give 34.
            _selectedBankItems.ForEach(item => total += GetSaleAmount(item.ProductType, item.ProductId) * item.QuantitySelected);
            return total;
        }
    }

    public int QuantitySelected
    {
        get
        {
            int total = 0;
            _selectedBankItems.ForEach(item => total += item.QuantitySelected);
            return total;
        }
    }

    private string ConfirmationContent
    {
        get
        {
            string content = string.Empty;
            if (State == BankState.Buy)
            {
                content = String.Format(BBLocalization.Get("popup_content_confirm_guild_buy"), SelectedSaleAmount);
            }
            else
            {
                // Three donate messages: a zero limit, a limit below the total (for example a
                // limit of 20 against 34 formats the quantity with 20), or the full total.
                if (GamerGuild.DonateLimit == 0)
                {
                    content = BBLocalization.Get("popup_content_confirm_guild_donate_no_amber");
                }
                else if (GamerGuild.DonateLimit < SelectedSaleAmount)
                {
                    content = BBLocalization.Get("popup_content_confirm_guild_donate_not_full");
                    content = String.Format(content, QuantitySelected, GamerGuild.DonateLimit);
                }
                else
                {
                    content = BBLocalization.Get("popup_content_confirm_guild_donate");
                    content = string.Format(content, QuantitySelected, SelectedSaleAmount);
                }
            }
            return content;
        }
    }

    private string ConfirmationTitle
    {
        get { return State == BankState.Buy ? BBLocalization.Get("popup_title_confirm_guild_buy") : BBLocalization.Get("popup_title_confirm_guild_donate"); }
    }

    private List<EquipmentStats> GamerEquipmentStats
    {
        get
        {
            List<EquipmentStats> gamerEquipmentStats = new List<EquipmentStats>();
            Const.EquipmentFilterType stageFilter = Const.EquipmentFilterType.Unequipped;
            // One view model is reused, switching its product type between the two queries, so the
            // result lists unequipped gear first, then unequipped souls.
            var equipmentTableViewModel = new EquipmentTableViewModel(null, -1, Const.EquipmentViewProductType.Gear, false);

            gamerEquipmentStats.AddRange(equipmentTableViewModel.GetItems(string.Empty, stageFilter.ToString()));
            equipmentTableViewModel.EquipmentProductType = Const.EquipmentViewProductType.Soul;
            gamerEquipmentStats.AddRange(equipmentTableViewModel.GetItems(string.Empty, stageFilter.ToString()));
            
            return gamerEquipmentStats;
        }
    }

    /// <summary>
    /// Valid only while State is Buy or Donate; the array has COUNT slots, so State set to COUNT
    /// would index past the end.
    /// </summary>
    private StateSettings CurrentConfig { get { return _stateSettings[(int)State]; } }

    /// <summary>
    /// Takes the first mode the iterator yields, which is "All" for filters and "NONE" for sorts.
    /// </summary>
    private FilterMode DefaultFilter { get { FilterMode result = null; foreach (FilterMode mode in FilterModes) { result = mode; break; } return result; } }
    private SortMode DefaultSort { get { SortMode result = null; foreach (SortMode mode in SortModes) { result = mode; break; } return result; } }

    public List<string> FilterModeNames { get { List<string> result = new List<string>(); foreach (FilterMode mode in FilterModes) { result.Add(mode.Name); } return result; } }
    public List<string> SortModeNames { get { List<string> result = new List<string>(); foreach (SortMode mode in SortModes) { result.Add(mode.Name); } return result; } }

    private class StateSettings
    {
        public FilterMode filterMode;
        public SortMode sortMode;
        public StateSettings(FilterMode filterMode, SortMode sortMode)
        {
            this.filterMode = filterMode;
            this.sortMode = sortMode;
        }
    }

    private class FilterMode
    {
        public string Name { get; private set; }
        public Func<GuildBankItem, bool> Filter { get; private set; }
        public FilterMode(string name, Func<GuildBankItem, bool> filter)
        {
            Name = name;
            Filter = filter;
        }
    }

    private class SortMode
    {
        public string Name { get; private set; }
        public Func<GuildBankItem, GuildBankItem, int> Sort { get; private set; }
        public SortMode(string name, Func<GuildBankItem, GuildBankItem, int> sort)
        {
            Name = name;
            // Wraps the given comparer: items with null Stats sort ahead of items that have stats,
            // two such items are ordered by name, and the given comparer runs only when both have
            // stats, so it never sees null Stats.
            Sort = (a, b) => { return a.Stats == null ? (b.Stats == null ? a.ProductName.CompareTo(b.ProductName) : -1) : (b.Stats == null ? 1 : sort(a, b)); };
        }
    }

    private IEnumerable<FilterMode> FilterModes
    {
        get
        {
            // The iterator builds new instances on every enumeration, so modes are matched by Name
            // and never by reference.
            yield return new FilterMode("All", item => { return true; });
            // Product type 0 marks plain items, such as the balance entry that RefreshDonateList
            // adds with type 0.
            yield return new FilterMode("Item", item => { return item.ProductType == 0; });
            yield return new FilterMode("Gear", item => { return item.ProductType == (int)Const.ProductType.Gear; });
            yield return new FilterMode("Soul", item => { return item.ProductType == (int)Const.ProductType.Soul; });
        }
    }

    private IEnumerable<SortMode> SortModes
    {
        get
        {
            yield return new SortMode("NONE", (a, b) => { return a.ProductName.CompareTo(b.ProductName); });
            // Arguments are compared as b against a, so the stat sorts put higher values first.
            yield return new SortMode("HP", (a, b) => { return b.Stats.Hp.CompareTo(a.Stats.Hp); });
            yield return new SortMode("WIS", (a, b) => { return b.Stats.Wisdom.CompareTo(a.Stats.Wisdom); });
            yield return new SortMode("DEF", (a, b) => { return b.Stats.Defense.CompareTo(a.Stats.Defense); });
            yield return new SortMode("ATK", (a, b) => { return b.Stats.Attack.CompareTo(a.Stats.Attack); });
        }
    }

    public GuildBankModel(Guild guild)
    {
        Guild = guild;
        // Each state gets its own StateSettings object, so changing the filter or sort in one mode
        // leaves the other mode unchanged.
        _stateSettings = new StateSettings[(int)BankState.COUNT];
        for (int i = 0; i < _stateSettings.Length; i++)
        {
            _stateSettings[i] = new StateSettings(DefaultFilter, DefaultSort);
        }

        _selectedBankItems = new List<GuildBankItem>();
        ItemList = new List<GuildBankItem>();
    }

    public void Filter(string filterName)
    {
        // An unknown name leaves the current filter in place, but the list is still pushed to the
        // view.
        foreach (FilterMode mode in FilterModes)
        {
            if (mode.Name.Equals(filterName))
            {
                CurrentConfig.filterMode = mode;
                break;
            }
        }

        // Before the view has called the factory there is no data source, and the new filter
        // simply applies to the next refresh.
        if (_dataSource != null)
        {
            _dataSource.ChangeItems(SortedFilteredItemList, CurrentConfig.sortMode.Name, CurrentConfig.filterMode.Name);
        }
    }

    public void Sort(string sortName)
    {
        foreach (SortMode mode in SortModes)
        {
            if (mode.Name.Equals(sortName))
            {
                CurrentConfig.sortMode = mode;
                break;
            }
        }

        if (_dataSource != null)
        {
            _dataSource.ChangeItems(SortedFilteredItemList, CurrentConfig.sortMode.Name, CurrentConfig.filterMode.Name);
        }
    }

    public void AddSelected(GuildBankItemCell cell)
    {
        // Duplicates and selections past MaxSelectable are ignored with no event. _dataSource is
        // used without a null check, so this must run only after the view has built it.
        if (!_selectedBankItems.Contains(cell.Item))
        {
            if (_selectedBankItems.Count < MaxSelectable)
            {
                _selectedBankItems.Add(cell.Item);
                _dataSource.UpdateInteractable();
                OnSelectedChanged(State, _selectedBankItems.Count, SelectedSaleAmount, GamerGuild.PurchaseLimit, GamerGuild.BankStats.PurchaseFullyRechargeAt);
            }
        }
    }

    public void RemoveSelected(GuildBankItemCell cell)
    {
        if (_selectedBankItems.Contains(cell.Item))
        {
            _selectedBankItems.Remove(cell.Item);
            _dataSource.UpdateInteractable();
            OnSelectedChanged(State, _selectedBankItems.Count, SelectedSaleAmount, GamerGuild.PurchaseLimit, GamerGuild.BankStats.PurchaseFullyRechargeAt);
        }
    }

    public void ClearSelected()
    {
        _selectedBankItems.Clear();
        // The null check matters because both refresh methods call this first, before any data
        // source may exist.
        if (_dataSource != null)
        {
            _dataSource.SelectAll(false);
            _dataSource.UpdateInteractable();
        }
        OnSelectedChanged(State, _selectedBankItems.Count, SelectedSaleAmount, GamerGuild.PurchaseLimit, GamerGuild.BankStats.PurchaseFullyRechargeAt);
    }

    public void RefreshDonateList()
    {
        ClearSelected();
        ItemList.Clear();
        // Balance for item id 5; an entry is added only when it is positive, with product type 0,
        // UUID 0 and null Stats.
        int ambers = Gamer.ItemBalance(5);
        if (ambers > 0)
        {
            ItemList.Add(new GuildBankItem(0, 5) { ProductUUID = 0, QuantityAvailable = ambers, QuantitySelected = 0, Stats = null });
        }

        foreach(EquipmentStats stats in GamerEquipmentStats)
        {
            // Each equipment piece is listed singly with quantity 1 and keeps its UUID for the
            // donate request.
            ItemList.Add(new GuildBankItem((int)stats.ProductType, stats.ID) { ProductUUID = stats.UUID, QuantityAvailable = 1, QuantitySelected = 0, Stats = stats });
        }

        OnItemListChanged(State, SortedFilteredItemList, CurrentConfig.filterMode.Name, CurrentConfig.sortMode.Name, GamerGuild.PurchaseLimit, GamerGuild.BankStats.PurchaseFullyRechargeAt, (tableView, prefab, onClick) =>
        {
            // The data source gets a fresh sorted list but the same _selectedBankItems instance,
            // so later selection changes in the model show up in its GetIsSelected checks.
            _dataSource = new GuildBankDataSource(State, tableView, prefab, SortedFilteredItemList, _selectedBankItems, CurrentConfig.sortMode.Name, CurrentConfig.filterMode.Name, MaxSelectable, onClick);
            return _dataSource;
        });
    }

    public void RefreshBuyList()
    {
        // The selection is cleared at once, but ItemList is replaced only when the request
        // succeeds; on failure the old list stays and only the error event fires.
        ClearSelected();
        BBRequest.Instance.Get<BridaFen.Supernova.Client.SupernovaResponseData<GuildBankListResponse>>("/guildbank/list?guildId=" + Guild.Id, response => 
        {
            if (response.Success)
            {
                ItemList.Clear();
                foreach (GuildBankResponseItem item in response.Result.Products)
                {
                    // Stats are built from master data by product type; types other than Soul and
                    // Gear get null Stats and therefore sort by name ahead of the rest.
                    ItemList.Add(new GuildBankItem(item.ProductType, item.ProductId) { ProductUUID = 0, QuantityAvailable = item.Quantity, Stats = GetEquipmentStats((Const.ProductType)item.ProductType, item.ProductId) });
                }

                OnItemListChanged(State, SortedFilteredItemList, CurrentConfig.filterMode.Name, CurrentConfig.sortMode.Name, GamerGuild.PurchaseLimit, GamerGuild.BankStats.PurchaseFullyRechargeAt, (tableView, prefab, onClick) =>
                {
                    _dataSource = new GuildBankDataSource(State, tableView, prefab, SortedFilteredItemList, _selectedBankItems, CurrentConfig.sortMode.Name, CurrentConfig.filterMode.Name, MaxSelectable, onClick);
                    return _dataSource;
                });
            }
            else
            {
                OnApplicationError(response.ErrorCode, response.Reason);
            }
        });
    }

    public void RefreshGuildData()
    {
        // Only failures are acted on here; a successful response is not read.
        BBRequest.Instance.Post<BridaFen.Supernova.Client.SupernovaResponseData<GuildResponse>>("/guild/refresh", null, response =>
        {
            if (!response.Success)
            {
                OnApplicationError(response.ErrorCode, response.Reason);
            }
        });
    }

    public void TriggerDonateSelected()
    {
        // DonateSelected runs only if the view invokes the callback it receives with the
        // confirmation text.
        OnConfirmAction(ConfirmationTitle, ConfirmationContent, () => { DonateSelected(); });
    }

    private void DonateSelected()
    {
        StringBuilder builder = new StringBuilder("{\"products\": [");
        for (int i = 0; i < _selectedBankItems.Count; i++)
        {
            GuildBankItem item = _selectedBankItems[i];
            // Every value is written as a JSON string, for example {"productUuid":"0",
            // "productType":"0", "productId":"5", "quantity":"3"}; entries are joined with ", "
            // and no comma follows the last one.
            string jsonItem = string.Format("{{\"productUuid\":\"{0}\", \"productType\":\"{1}\", \"productId\":\"{2}\", \"quantity\":\"{3}\"}}", item.ProductUUID, item.ProductType, item.ProductId, item.QuantitySelected);
            builder.Append(jsonItem);
            if (i + 1 < _selectedBankItems.Count)
            {
                builder.Append(", ");
            }
        }
        builder.Append("]}");

        BBRequest.Instance.Post<BridaFen.Supernova.Client.SupernovaResponseData<GuildResponse>>("/guildbank/donate", builder.ToString(), response => 
        {
            if (response.Success)
            {
                // The refresh rebuilds the list from the local inventory and clears the selection.
                RefreshDonateList();
            }
            else
            {
                OnApplicationError(response.ErrorCode, response.Reason);
            }
        });
    }

    public void TriggerBuySelected()
    {
        // Gold is checked against the buy total before any confirmation is shown; a shortfall
        // raises OnNotEnoughGold instead.
        if (Gamer.Gold < SelectedSaleAmount)
        {
            OnNotEnoughGold();
        }
        else
        {
            OnConfirmAction(ConfirmationTitle, ConfirmationContent, () => { BuySelected(); });
        }
    }

    private void BuySelected()
    {
        StringBuilder builder = new StringBuilder("{\"products\": [");
        for (int i = 0; i < _selectedBankItems.Count; i++)
        {
            GuildBankItem item = _selectedBankItems[i];
            // Same format as the donate request, but without productUuid, because bought items are
            // identified by type and id only.
            string jsonItem = string.Format("{{\"productType\":\"{0}\", \"productId\":\"{1}\", \"quantity\":\"{2}\"}}", item.ProductType, item.ProductId, item.QuantitySelected);
            builder.Append(jsonItem);
            if (i + 1 < _selectedBankItems.Count)
            {
                builder.Append(", ");
            }
        }
        builder.Append("]}");

        BBRequest.Instance.Post<BridaFen.Supernova.Client.SupernovaResponseData<GuildResponse>>("/guildbank/buy", builder.ToString(), response =>
        {
            if (response.Success)
            {
                RefreshBuyList();
            }
            else
            {
                OnApplicationError(response.ErrorCode, response.Reason);
            }
        });
    }

    private int GetSaleAmount(int productType, int productId)
    {
        // The same product has separate buy and donate prices, chosen by the current State.
        return State == BankState.Buy ? ThriftMasterData.GuildBankTrade.GetBuyAmount(productType, productId) : ThriftMasterData.GuildBankTrade.GetDonateAmount(productType, productId);
    }

    private EquipmentStats GetEquipmentStats(Const.ProductType type, int id)
    {
        EquipmentStats stats = null;

        // Only souls and gears have stats; any other type returns null.
        switch (type)
        {
            case Const.ProductType.Soul:
                stats = new SoulStats(id);
                break;

            case Const.ProductType.Gear:
                stats = new GearStats(id);
                break;
        }

        return stats;
    }
    
    public enum BankState
    {
        Buy,
        Donate,
        /// <summary>
        /// COUNT is not a real mode; it sizes the per-state settings array.
        /// </summary>
        COUNT
    }

    /// <summary>
    /// The last parameter is the factory the view calls with its table, cell prefab and click
    /// handler to get the data source; the model keeps the object it returns.
    /// </summary>
    public delegate void ItemListChangedDelegate(BankState state, List<GuildBankItem> items, string filter, string sort, int purchaseLimit, int recoverAt, Func<UITableView, GameObject, Action<GuildBankItemCell, bool>, IUITableViewDataSource> getDataSource);

    public delegate void SelectedChangedDelegate(BankState state, int count, int totalSaleAmount, int purchaseLimit, int recoverAt);

    public delegate void StageChangedDelegate(BankState state, List<string> filterNames, string currentFilter, List<string> sortNames, string currentSort);

    private class GuildBankDataSource : IUITableViewDataSource
    {
        private GuildBankDataSource() { }

        public GuildBankDataSource(BankState state, UITableView tableView, GameObject prefab, List<GuildBankItem> items, List<GuildBankItem> selectedItems, string sortMode, string filterMode, int maxSelectable, Action<GuildBankItemCell, bool> onClick)
        {
            _state = state;
            _tableView = tableView;
            _prefab = prefab;
            _items = items;

            _onClick = onClick;
            _selectedItems = selectedItems;
            _sortMode = sortMode;
            _filterMode = filterMode;
            // _cells collects every cell instance this source has created or initialized, so
            // selection and interactable updates can reach cells as they are reused.
            _cells = new List<GuildBankItemCell>();
            _maxSelectable = maxSelectable;
        }

        public void SelectAll(bool select)
        {
            foreach (GuildBankItemCell cell in _cells)
            {
                // Changes only the visual state of the cells; the shared selection list is cleared
                // separately by the model.
                cell.IsSelected = select;
            }
        }

        public void ChangeItems(List<GuildBankItem> items, string sortMode, string filterMode)
        {
            _sortMode = sortMode;
            _filterMode = filterMode;
            _items = items;
            // ReloadData makes the table query NumberOfCells and InitializeCell again, so the new
            // list and mode names reach the cells.
            _tableView.ReloadData();
        }

        public void UpdateInteractable()
        {
            foreach (GuildBankItemCell cell in _cells)
            {
                cell.Interactable = GetIsInteractable(cell.Item);
            }
        }

        private bool GetIsSelected(GuildBankItem item)
        {
            return _selectedItems.Contains(item);
        }

        private bool GetIsInteractable(GuildBankItem item)
        {
            bool isSelected = GetIsSelected(item);
            // Selected cells stay clickable so they can be deselected, while other cells are
            // clickable only below the limit. Example: in buy mode with one selection, only the
            // selected cell is clickable.
            return isSelected || (!isSelected && _selectedItems.Count < _maxSelectable);
        }

        #region IUITableViewDataSource

        public virtual int NumberOfColumns
        {
            get
            {
                float width = (_tableView.transform as RectTransform).rect.width;
                // Columns are the width divided by cell width plus spacing, rounded to the nearest
                // whole number. Example: 700 / (160 + 15) = 4.
                return Mathf.RoundToInt(width / (GetCellWidth() + _tableView.HorizontalSpacing));
            }
        }

        public virtual int NumberOfCells { get { return _items == null ? 0 : _items.Count; } }

        public virtual float GetCellWidth() { return _prefab.GetComponent<LayoutElement>().preferredWidth; }

        public virtual float GetCellHeightForRow(int row) { return _prefab.GetComponent<LayoutElement>().preferredHeight; }

        public virtual string GetReusableIdForRow(int row) { return _prefab.name; }

        public virtual void InitializeCell(int row, int index, Transform cell)
        {
            GuildBankItemCell itemCell = cell.GetComponent<GuildBankItemCell>();
            // An index past the list leaves the cell uninitialized, but the cell is still tracked.
            if (_items.Count > index)
            {
                itemCell.Initialize(_state, _items[index], _sortMode, _filterMode, _onClick, GetIsSelected(_items[index]), GetIsInteractable(_items[index]));
            }
            // InstantiateCell already adds new cells, so this check keeps a reused cell from being
            // listed twice.
            if (!_cells.Contains(itemCell))
            {
                _cells.Add(itemCell);
            }
        }

        public virtual Transform InstantiateCell(int row, int index)
        {
            GameObject cell = (GameObject)UnityEngine.Object.Instantiate(_prefab);
            _cells.Add(cell.GetComponent<GuildBankItemCell>());
            return cell.transform;
        }

        #endregion

        private UITableView _tableView;
        private GameObject _prefab;
        private List<GuildBankItem> _items;
        private List<GuildBankItem> _selectedItems;
        private List<GuildBankItemCell> _cells;
        private Action<GuildBankItemCell, bool> _onClick;
        private GuildBankModel _model;
        private BankState _state;
        private string _sortMode;
        private string _filterMode;
        /// <summary>
        /// Fixed when the data source is built, so a refresh is needed before a change in the limit
        /// takes effect.
        /// </summary>
        private int _maxSelectable;
    }
}
