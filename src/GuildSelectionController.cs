/*
 * Lists guilds in a UITableView that this controller feeds as its data source, switching between
 * recommended guilds and search results. Initialize must supply the model before Show or Search,
 * since both read it. Search and Recommend ask the model for guilds through callbacks. LoadGuilds
 * stores the returned list, rebinds the table, and refreshes the result count and pending-request
 * label. Selections, create taps and errors are passed on to subscribers through events.
 */
using System.Collections.Generic;
using System;

using UnityEngine;
using UnityEngine.UI;


public class GuildSelectionController : MonoBehaviour, IUITableViewDataSource
{
    private const string RESULTS_STR = "Result(s)";

    [SerializeField]
    private GameObject _guildCellPrefab;
    [SerializeField]
    private UITableView _tableView;
    [SerializeField]
    private Text _search;
    [SerializeField]
    private Text _resultsCount;
    [SerializeField]
    private Text _searchLabel;
    [SerializeField]
    private GameObject _recommendLabel;
    [SerializeField]
    private GameObject _pendingReuqestLabel;

    private GuildHomeModel _model;
    private List<Guild> _guilds;

    public event Action<int, string> OnApplicationError;

    public event Action<long> OnGuildSelected;

    public event Action OnCreateClicked;


    public virtual int NumberOfColumns
    {
        get
        {
            // Columns are the container width divided by cell width plus spacing, truncated. For
            // example, 1000 / (300 + 20) = 3.125 gives 3 columns.
            float containerWidth = (_tableView.transform as RectTransform).rect.width;
            return (int)(containerWidth / (this.GetCellWidth () + _tableView.HorizontalSpacing));
        }
    }

    public virtual int NumberOfCells
    {
        get
        {
            return _guilds == null ? 0 : _guilds.Count;
        }
    }

    public virtual float GetCellWidth ()
    {
        // Every cell takes its size from the prefab's LayoutElement, so all rows share one width
        // and height.
        return _guildCellPrefab.GetComponent<LayoutElement> ().preferredWidth;
    }

    public virtual float GetCellHeightForRow (int row)
    {
        return _guildCellPrefab.GetComponent<LayoutElement> ().preferredHeight;
    }

    public virtual string GetReusableIdForRow (int row)
    {
        // There is a single cell type, so every row uses the prefab's name as its reuse id.
        return _guildCellPrefab.name;
    }

    public virtual void InitializeCell (int row, int index, Transform cell)
    {
        GuildCell guildCell = cell.GetComponent<GuildCell> ();
        // A reused cell is rebound to the guild at this row; index is not used.
        guildCell.Initialize (_guilds [row], Select);
    }

    public virtual Transform InstantiateCell (int row, int index)
    {
        GuildCell guildCell = (Instantiate (_guildCellPrefab) as GameObject).GetComponent<GuildCell> ();
        guildCell.Initialize (_guilds [row], Select);
        return guildCell.transform;
    }


    public void Initialize (GuildHomeModel model)
    {
        _model = model;
    }

    public void Show ()
    {
        // Shown when the player has no guild record, or is waiting on a request to a guild with a
        // positive id. The same test is repeated in LoadGuilds.
        _pendingReuqestLabel.SetActive (_model.GamerGuild == null || (_model.GamerGuild != null && _model.GamerGuild.State == GuildMemberStateDef.wait && _model.GamerGuild.GuildId > 0));

        // Recommendations are fetched only when nothing is loaded yet or the last load was empty.
        // Otherwise the previous list stays on screen.
        if (_guilds == null || _guilds.Count == 0)
        {
            Recommend();
        }
    }

    public void Select (long guildId)
    {

        if (this.OnGuildSelected != null)
        {
            this.OnGuildSelected (guildId);
        }
    }

    public void Search ()
    {
        // Clearing the search text falls back to recommendations.
        if (_search.text != string.Empty)
        {
            _searchLabel.gameObject.SetActive (true);
            _recommendLabel.SetActive (false);

            _searchLabel.text = string.Format ("Search results for \"{0}\"", _search.text);
            // The count reads zero until the model's callback delivers results.
            _resultsCount.text = string.Format ("0 " + RESULTS_STR);

            _model.Search (_search.text, LoadGuilds, HandleError);
        }
        else
        {
            Recommend ();
        }
    }

    public void Create ()
    {
        if (this.OnCreateClicked != null)
        {
            this.OnCreateClicked ();
        }
    }

    public void GotoRequestedGuild ()
    {
        // Unlike the pending label's test, this one does not check that the guild id is positive.
        if (_model.GamerGuild != null && _model.GamerGuild.State == GuildMemberStateDef.wait && this.OnGuildSelected != null)
        {
            this.OnGuildSelected (_model.GamerGuild.GuildId);
        }
    }

    private void Recommend ()
    {
        _searchLabel.gameObject.SetActive (false);
        _recommendLabel.SetActive (true);
        _resultsCount.text = string.Format ("0 " + RESULTS_STR);
        _model.Recommend (LoadGuilds, HandleError);
    }


    private void LoadGuilds (List<Guild> guilds)
    {
        _guilds = guilds;
        // The table is bound after _guilds is replaced, so NumberOfCells and the cell callbacks
        // read the new list.
        _tableView.DataSource = this;
        _resultsCount.text = string.Format ("{0} " + RESULTS_STR, _guilds.Count);


        _pendingReuqestLabel.SetActive (_model.GamerGuild == null || (_model.GamerGuild != null && _model.GamerGuild.State == GuildMemberStateDef.wait && _model.GamerGuild.GuildId > 0));
    }

    /// <summary>
    /// Passed to the model as the failure callback for both search and recommend.
    /// </summary>
    protected void HandleError (int errorCode, string reason)
    {
        if (this.OnApplicationError != null)
        {
            this.OnApplicationError (errorCode, reason);
        }
    }
}
