/*
 * Shows a zone's rewards by round. When the model arrives, one toggle tab is made for each round
 * and the table is filled for the current round. Choosing another tab makes it the current round
 * and swaps in a new data source built from that round's featured and normal lists. The nested
 * data source puts both lists in one column with featured rows first. It picks the prefab, height,
 * reuse id and cell type by whether a row falls in the featured range.
 */
using BridaFen.MVP;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TournamentRewardListController : SceneController<TournamentRewardListModel>
{
    public class TournamentRewardDataSource : IUITableViewDataSource
    {
        private GameObject _normalPrefab;

        private GameObject _featuredPrefab;

        private List<TournamentRewardListModel.TournamentRewardItem> _featuredRewardsList;

        private List<TournamentRewardListModel.TournamentRewardItem> _normalRewardsList;

        public int NumberOfColumns => 1;

        /// <summary>
        /// For example, 1 featured and 4 normal items give 5 rows: row 0 is featured and rows 1 to
        /// 4 are normal.
        /// </summary>
        public int NumberOfCells => _featuredRewardsList.Count + _normalRewardsList.Count;

        public TournamentRewardDataSource(List<TournamentRewardListModel.TournamentRewardItem> featuredRewardsList, List<TournamentRewardListModel.TournamentRewardItem> normalRewardsList, GameObject featuredPrefab, GameObject normalPrefab)
        {
            _normalPrefab = normalPrefab;
            _featuredPrefab = featuredPrefab;
            _normalRewardsList = normalRewardsList;
            _featuredRewardsList = featuredRewardsList;
        }

        /// <summary>
        /// The width always comes from the featured prefab, whatever the row.
        /// </summary>
        public float GetCellWidth()
        {
            return _featuredPrefab.GetComponent<LayoutElement>().preferredWidth;
        }

        private bool IsFeaturedRow(int row)
        {
            return row < _featuredRewardsList.Count;
        }

        public float GetCellHeightForRow(int row)
        {
            if (!IsFeaturedRow(row))
            {
                return _normalPrefab.GetComponent<LayoutElement>().preferredHeight;
            }
            return _featuredPrefab.GetComponent<LayoutElement>().preferredHeight;
        }

        public string GetReusableIdForRow(int row)
        {
            if (!IsFeaturedRow(row))
            {
                return _normalPrefab.name;
            }
            return _featuredPrefab.name;
        }

        /// <summary>
        /// Normal items are offset by the featured count. With 2 featured rows, index 2 maps to
        /// _normalRewardsList[0].
        /// </summary>
        public void InitializeCell(int row, int index, Transform cell)
        {
            if (IsFeaturedRow(row))
            {
                cell.GetComponent<TournamentFeatureRewardCell>().InitItem(_featuredRewardsList[index]);
            }
            else
            {
                cell.GetComponent<TournamentRewardCell>().Init(_normalRewardsList[index - _featuredRewardsList.Count]);
            }
        }

        public Transform InstantiateCell(int row, int index)
        {
            if (!IsFeaturedRow(row))
            {
                return Object.Instantiate(_normalPrefab).transform;
            }
            return Object.Instantiate(_featuredPrefab).transform;
        }
    }

    [SerializeField]
    private GameObject _roundTabPrefab;

    [SerializeField]
    private ToggleGroup _roundParentGroup;

    [SerializeField]
    private UITableView _tableView;

    [SerializeField]
    private GameObject _rewardPrefab;

    [SerializeField]
    private GameObject _featureRewardPrefab;

    protected override void SceneController_OnModelChanged()
    {
        InitTabs();
        RefreshRewards(model.CurrentRound);
    }

    private void InitTabs()
    {
        foreach (ThriftMasterData.TournamentRound round in model.Rounds)
        {
            GameObject obj = Object.Instantiate(_roundTabPrefab);
            obj.GetComponent<TournamentRewardTab>().Init(_roundParentGroup, round, OnRoundTabChanged, model.CurrentRound.Id == round.Id);
        }
    }

    /// <summary>
    /// A tab whose round is already current is ignored, so selecting it again does not rebuild the
    /// table.
    /// </summary>
    private void OnRoundTabChanged(ThriftMasterData.TournamentRound round)
    {
        if (model.CurrentRound.Id != round.Id)
        {
            RefreshRewards(round);
        }
    }

    /// <summary>
    /// The model fills both dictionaries for every round in model.Rounds, keyed by round Id, so any
    /// tab's round can be looked up.
    /// </summary>
    private void RefreshRewards(ThriftMasterData.TournamentRound round)
    {
        model.CurrentRound = round;
        int id = model.CurrentRound.Id;
        _tableView.DataSource = new TournamentRewardDataSource(model.FeaturedRewards[id], model.Rewards[id], _featureRewardPrefab, _rewardPrefab);
    }
}
