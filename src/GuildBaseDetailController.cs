/*
 * Shows a guild's details and member list. Initialize stores the model, and Show then requests the
 * detail for the model's GuildId, with Load and HandleError as callbacks. Load fills the labels
 * and builds a member data source, which binds itself to the table and applies the default sort.
 * The sort dropdown then re-sorts through OnSort, and request errors go out through the
 * OnApplicationError event.
 */
using System;
using System.Collections.Generic;
using BridaFen.MVP;
using UnityEngine;
using UnityEngine.UI;

public partial class GuildBaseDetailController: MonoBehaviour
{
    [SerializeField]
    private Text _name;
    [SerializeField]
    private Text _description;
    [SerializeField]
    private Text _sigils;
    [SerializeField]
    private Text _created;
    [SerializeField]
    private Text _requirement;
    [SerializeField]
    private TextureProxy _iconProxy;
    [SerializeField]
    private GameObject _lock;
    [SerializeField]
    private UITableView _memberTable;
    [SerializeField]
    protected GameObject _memberCellPrefab;
    [SerializeField]
    private Text _amberCount;
    [SerializeField]
    private DropDownButton _sortButton;

    /// <summary>
    /// Set by Initialize; Show reads GuildId from it, so Initialize must run first.
    /// </summary>
    protected GuildHomeModel _model;
    /// <summary>
    /// Built again on each complete Load; OnSort depends on it, so the dropdown can only work after
    /// a successful Load.
    /// </summary>
    private _GuildMemberDataSource _memberDataSource;
    /// <summary>
    /// Stored before the completeness check, so it holds even an incomplete result.
    /// </summary>
    protected GuildDetail _detail;
    public event Action<int, string> OnApplicationError;

    /// <summary>
    /// Only stores the model; nothing is requested until Show runs.
    /// </summary>
    public virtual void Initialize(GuildHomeModel model)
    {
        _model = model;
    }

    public virtual void Show()
    {
        _model.Detail(_model.GuildId, Load, HandleError);
    }

    /// <summary>
    /// Clears the labels so no prefab text shows before the detail request returns.
    /// </summary>
    private void Awake()
    {
        _name.text = string.Empty;
        _description.text = string.Empty;
        _sigils.text = string.Empty;
        _created.text = string.Empty;
        _requirement.text = string.Empty;
    }

    private void OnSort(int index, string sortMode)
    {
        // The index is ignored; the mode is passed on by its name.
        _memberDataSource.Sort(sortMode);
    }

    protected void Visit(GamerGuild gamerGuild)
    {
        // Passed to each member cell as its click action, so tapping a member opens that member's
        // visit scene.
        SceneRouter.ToVisitScene(gamerGuild.Id, gamerGuild, false);
    }

    /// <summary>
    /// All of detail, Guild and Members must be present; otherwise only an error is logged and the
    /// view stays blank.
    /// </summary>
    protected virtual void Load(GuildDetail detail)
    {
        _detail = detail;
        if (_detail != null && _detail.Guild != null && _detail.Members != null)
        {
            _name.text = _detail.Guild.DisplayName;
            _description.text = _detail.Guild.DisplayDescription;
            // CreatedAt is a Unix timestamp shown as month-day-year.
            _created.text = string.Format("Created {0}", TimeHelper.UnixTimeStampToDateTime(_detail.Guild.CreatedAt).ToString("MM-dd-yyyy"));
            _requirement.text = _detail.Guild.Locked ? "Private" : "Public";
            _amberCount.text = detail.Guild.GiftCount.ToString();
            _iconProxy.ChangeAsset(AssetPath.GetGuildIconAssetPath(_detail.Guild.Icon));
            // The lock icon follows the same Locked flag that sets the Private or Public text.
            _lock.SetActive(_detail.Guild.Locked);
            // A new source replaces any earlier one, and its constructor takes over the table's
            // DataSource.
            _memberDataSource = new _GuildMemberDataSource(_memberTable, _memberCellPrefab, _detail.Members, Visit);
            // The dropdown lists the mode names in SortModes order, with the constructor's default
            // preselected.
            _sortButton.Init(_memberDataSource.SortModeNames, _memberDataSource.CurrentSortMode, OnSort);
        }
        else
        {
            // The three flags are booleans saying what is null; for example, a detail whose
            // Members is null logs false, false, true.
            Log.Error("Unable to set guild details because some required components are missing\n CurrentScene: {0}, _detail: {1}, _detail.Guild: {2}, _detail.Members: {3}",
                      Application.loadedLevelName,
                      _detail == null,
                      _detail == null || _detail.Guild == null,
                      _detail == null || _detail.Members == null);
        }
    }

    protected void HandleError(int errorCode, string reason)
    {
        // With no subscriber, the error is dropped without any notice.
        if (OnApplicationError != null)
        {
            OnApplicationError(errorCode, reason);
        }
    }

    private partial class _GuildMemberDataSource: IUITableViewDataSource
    {
        private UITableView _tableView;
        private GameObject _memberCellPrefab;
        private List<GamerGuild> _members;
        private Action<GamerGuild> _onClick;

        /// <summary>
        /// A private parameterless constructor, so a source can only be made with a table, prefab,
        /// member list and click action.
        /// </summary>
        private _GuildMemberDataSource()
        {}

        public _GuildMemberDataSource(UITableView tableView, GameObject memberCellPrefab, List<GamerGuild> members, Action<GamerGuild> onClick)
        {
            _tableView = tableView;
            _memberCellPrefab = memberCellPrefab;
            _members = members;
            // The table is bound before the first sort runs.
            _tableView.DataSource = this;
            _onClick = onClick;
            // The first mode, "None", is the default.
            CurrentSortMode = SortModeNames[0];
            Sort(CurrentSortMode);
        }

        private class _SortMode
        {
            /// <summary>
            /// Pairs a display name with a comparison that returns a negative, zero or positive
            /// value.
            /// </summary>
            public _SortMode(string name, Func<GamerGuild, GamerGuild, int> sort)
            {
                Name = name;
                Sort = sort;
            }

            public string Name { get; private set; }
            public Func<GamerGuild, GamerGuild, int> Sort { get; private set; }
        }

        /// <summary>
        /// The modes are rebuilt on every enumeration; order here sets the dropdown order and index
        /// 0 the default.
        /// </summary>
        private IEnumerable<_SortMode> SortModes
        {
            get
            {
                yield return new _SortMode("None", (a, b) =>
                {
                    var rankComparison = a.GuildRank.CompareTo(b.GuildRank);
                    // Sorts by guild rank ascending, ties broken by the earlier StateChangedAt.
                    return rankComparison == 0 ? a.StateChangedAt.CompareTo(b.StateChangedAt) : rankComparison;
                });
                // Event points and arena league sort highest first by comparing b to a.
                yield return new _SortMode("Event Points", (a, b) => b.Ep.CompareTo(a.Ep));
                yield return new _SortMode("Arena Rank", (a, b) => b.PvpLeague.CompareTo(a.PvpLeague));
            }
        }

        public string CurrentSortMode { get; private set; }
        /// <summary>
        /// Walks SortModes again on each access and returns a new list, so callers never share it.
        /// </summary>
        public List<string> SortModeNames
        {
            get
            {
                var names = new List<string>();
                foreach (var s in SortModes)
                {
                    names.Add(s.Name);
                }

                return names;
            }
        }

        public virtual int NumberOfColumns
        {
            get
            {
                // Measures the table's current rect width, so the column count follows the layout
                // at the time it is read.
                var width = ((RectTransform)_tableView.transform).rect.width;
                // Unlike the icon grid this rounds, e.g. 450 / 100 = 4.5 gives 5 columns, so a
                // nearly full column still counts.
                return Mathf.RoundToInt(width / (GetCellWidth() + _tableView.HorizontalSpacing));
            }
        }

        public virtual int NumberOfCells
        {
            // A null member list yields zero cells instead of throwing.
            get { return _members == null ? 0 : _members.Count; }
        }

        public virtual float GetCellWidth()
        {
            // All cells share the prefab's preferred width, which is also used in the column
            // count.
            return _memberCellPrefab.GetComponent<LayoutElement>().preferredWidth;
        }

        public virtual float GetCellHeightForRow(int row)
        {
            // Every row has the same height, taken from the prefab; the row argument is not used.
            var component = _memberCellPrefab.GetComponent<LayoutElement>();
            return component.preferredHeight;
        }

        public virtual string GetReusableIdForRow(int row)
        {
            // All cells use one reuse id, the prefab name, so any pooled cell can show any member.
            return _memberCellPrefab.name;
        }

        /// <summary>
        /// Rebinds a reused cell to the member at index, with the same click action.
        /// </summary>
        public virtual void InitializeCell(int row, int index, Transform cell)
        {
            var memberCell = cell.GetComponent<GuildMemberCell>();
            memberCell.Initialize(_members[index], _onClick);
        }

        public virtual Transform InstantiateCell(int row, int index)
        {
            // Creates a new cell from the prefab and binds it like InitializeCell; only index
            // selects the member.
            var memberCell = Instantiate(_memberCellPrefab).GetComponent<GuildMemberCell>();
            memberCell.Initialize(_members[index], _onClick);
            return memberCell.transform;
        }
    }
}
