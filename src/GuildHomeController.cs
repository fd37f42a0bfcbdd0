/*
 * Drives the home screen of the player's own guild, with Info, Request and Event tabs. Each Load
 * starts LoadCoroutine, which on first use builds the live PvP event blocks into _eventTable, then
 * rebuilds the member rows ranked by event points and opens a tab through LoadTab.
 * eventAssetsLoaded ties these steps together: it counts the leading event children of
 * _eventTable, so later loads keep them and replace only the member rows, and it also decides
 * whether the Event tab shows. Leaving the guild clears both table and counter, and processing a
 * join request reloads the screen through Show.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

public class GuildHomeController : GuildBaseDetailController {

	/// <summary>
	/// Passed as the interval argument to each event countdown and to the rank reward timer.
	/// </summary>
	private const double EventTimerInterval = 10000d;

	[SerializeField]
	private GameObject _request;

	[SerializeField]
	private GameObject _requestTab;

	[SerializeField]
	private GameObject _requestTabOff;

	[SerializeField]
	private GameObject _info;

	[SerializeField]
	private GameObject _infoTab;

	[SerializeField]
	private GameObject _infoTabOff;

	[SerializeField]
	private GameObject _event;

	[SerializeField]
	private GameObject _eventTab;

	[SerializeField]
	private GameObject _eventTabOff;


	[SerializeField]
	private UITableView _requestTable;

	[SerializeField]
	private GameObject _requestCellPrefab;


	[SerializeField]
	private Text _memberCount;

	[SerializeField]
	private Text _requestCount;

	[SerializeField]
	private GameObject _requestBadge;

	[SerializeField]
    private GameObject _editButton;

    [SerializeField]
    private GameObject _humhubButton;
    
    [SerializeField]
    private Transform _eventTable;

    [SerializeField]
    private GuildEventTimer _eventTimerPrefab;

    [SerializeField]
    private GameObject _eventRewardsPrefab;

    [SerializeField]
    private GameObject _eventMemberSeparator;

    /// <summary>
    /// Counts the leading children of _eventTable that are event blocks: one background and one
    /// timer per event, plus one rewards block when that event shows progress. Zero means the
    /// events have not been built. Example: two events, one of them with progress, gives 5.
    /// </summary>
    private int eventAssetsLoaded;


	public event Action OnLeave = delegate { };
	
	public event Action<Guild> OnEdit = delegate { };

	public event Action<Guild> OnBank = delegate { };


	/// <summary>
	/// The tab buttons and the extra button start hidden, and LoadTab shows the ones that apply.
	/// </summary>
	private void Awake() {
		_humhubButton.SetActive(false);
		_requestTab.SetActive(false);
		_requestTabOff.SetActive(false);
		_eventTab.SetActive(false);
		_eventTabOff.SetActive(false);
	}

	public override void Initialize(GuildHomeModel model)
	{
		base.Initialize(model);
        // Reset so that the next Load builds the event blocks again.
        eventAssetsLoaded = 0;
	}

	public void Leave() {
		var leaveGuildPopupModel = StandardPopupDataModel
			.CancelOk(BBLocalization.Get("popup_title_confirm_guild_leave"),
					  BBLocalization.Get("popup_content_confirm_guild_leave"),
					 (() =>
					  {
						  // The leave request reaches the model only after the player confirms the
						  // popup.
						  _model.Leave(HandleLeaveSuccess, HandleError);
					  }));

		BridaFen.MVP.MVPStack.Instance.Push(new BridaFen.MVP.Popup(leaveGuildPopupModel, leaveGuildPopupModel.scene));

	}

    public void HandleLeaveSuccess()
    {
        // The table is emptied and the counter zeroed, so a later Load starts over from nothing.
        eventAssetsLoaded = 0;
        _eventTable.DestroyChildren();
        OnLeave();
    }

	public void InfoClick()
	{
		LoadTab(Tab.Info);
	}

	public void RequestClick()
	{
		LoadTab(Tab.Request);
	}

    public void EventClick()
    {
        LoadTab(Tab.Event);
    }

	public void Edit() {
		OnEdit(_detail.Guild);
	}

	public void BankClick() 
	{
		if (OnBank != null && _detail != null) {
			OnBank(_detail.Guild);
		}
	}

    public void HumHubClick()
    {
        string url = ThriftMasterData.KeyValue.GetValue("humhub_url", "http://www.google.com");
        var humhubModel = new WebViewPopupModel(url);
        BridaFen.MVP.MVPStack.Instance.Push(new BridaFen.MVP.Popup(humhubModel, humhubModel.scene));
    }

	protected override void Load(GuildDetail detail) {
		base.Load(detail);

        if (_detail != null && _detail.Guild != null && _detail.Members != null)
        {
            StartCoroutine(LoadCoroutine());
        }
    }

    private IEnumerator LoadCoroutine()
    {
        // Info is the default tab. It becomes Event whenever any event block exists, so live
        // events open first.
        var tab = Tab.Info;
        if (eventAssetsLoaded == 0)
        {
            // Atm we only show PvP events
            yield return StartCoroutine(LoadPvpEvents());
        }

        if (eventAssetsLoaded > 0)
        {
            tab = Tab.Event;
            // Children past the event blocks are the separator and member rows from an earlier
            // load. They are removed from the end backwards. Example: 3 event blocks plus a
            // separator and 4 rows make 8 children, and indices 7 down to 3 are destroyed.
            for (int i = _eventTable.childCount - 1; i >= eventAssetsLoaded; --i)
            {
                Destroy(_eventTable.GetChild(i).gameObject);
            }

            var eventMembers = new List<GamerGuild>(_detail.Members);
            // Members without event points are dropped and the rest are ranked by Ep, highest
            // first. For example, Ep values 5, 12, 0 become 12, 5, and the separator appears only
            // if someone remains.
            eventMembers.RemoveAll(m => m.Ep <= 0);
            eventMembers.Sort((a, b) => { return b.Ep.CompareTo(a.Ep); });
            if (eventMembers.Count > 0)
            {
                var sep = Instantiate(_eventMemberSeparator);
                sep.transform.SetParent(_eventTable);
                sep.transform.localScale = Vector3.one;

                foreach (var m in eventMembers)
                {
                    var member = Instantiate(_memberCellPrefab);
                    var cell = member.GetComponent<GuildMemberCell>();
                    var cellLayout = cell.GetComponent<LayoutElement>();
                    // Each member cell is wrapped in a new object whose LayoutElement copies the
                    // prefab's preferred size. The table's layout places the wrapper, and the cell
                    // is stretched inside it.
                    var layout = new GameObject().AddComponent<LayoutElement>();
                    member.transform.SetParent(layout.transform);
                    layout.preferredWidth = cellLayout.preferredWidth;
                    layout.preferredHeight = cellLayout.preferredHeight;
                    layout.transform.SetParent(_eventTable);
                    layout.transform.localScale = Vector3.one;

                    var rect = member.transform as RectTransform;
                    rect.anchorMin = Vector2.zero;
                    rect.anchorMax = Vector2.one;
                    rect.anchoredPosition = Vector2.zero;
                    var eventTableRect = _eventTable.transform as RectTransform;
                    var offset = rect.offsetMax;
                    var otherOffset = eventTableRect.offsetMax;
                    // The cell's horizontal edges take the negated horizontal offsets of
                    // _eventTable. With table offsets of 20 on the left and -20 on the right, the
                    // cell gets -20 and 20, reaching 20 past the wrapper on each side.
                    offset.x = -otherOffset.x;
                    rect.offsetMax = offset;
                    offset = rect.offsetMin;
                    offset.x = -eventTableRect.offsetMin.x;
                    rect.offsetMin = offset;
                    cell.Initialize(m, Visit);
                }
            }
        }

        LoadTab(tab);
    }

    private IEnumerator LoadPvpEvents()
    {
        var liveEvents = BridaFen.Common.SuperNovaModelManager.Instance.Get<EventStatus>().GetSortedListOfLivePvpEvents();
        // Events with neither guild point nor guild leaderboard rewards enabled are dropped.
        liveEvents.RemoveAll(evt => !evt.EnableGuildEp && !evt.EnableGuildLb);
        if (liveEvents.Count > 0)
        {
            // Waits until every background path from GetPvpEventPrefabs is preloaded before
            // placing any event.
            yield return StartCoroutine(AssetBundleManager.Instance.PreloadAssets(GetPvpEventPrefabs(liveEvents)));
            foreach (var evt in liveEvents)
            {
                // The background is parented inside the callback with its Button disabled, so it
                // does not react to clicks. The counter counts it as soon as the call is made.
                AssetBundleManager.Instance.InstantiateAsset<GameObject>(AssetPath.GetPvpMenuAssetPath(evt.PvpBackgroundPrefab), asset => {
                    if (asset != null)
                    {
                        asset.transform.SetParent(_eventTable);
                        asset.transform.localScale = Vector3.one;
                        PvpMenuCell c = asset.GetComponent<PvpMenuCell>();
                        if (c != null)
                        {
                            c.Init(evt, null);
                        }
                        var button = asset.GetComponent<Button>();
                        if (button != null)
                        {
                            button.enabled = false; 
                        }
                    }
                }, null);
                eventAssetsLoaded++;

                // Each event gets its own progress model, refreshed and set to the guild point
                // type. It supplies the event for the timer and the score and rank used for the
                // reward cells.
                EventProgressModel epModel = new EventProgressModel(evt.Id);
                epModel.RefreshData();
                epModel.SelectedState = Const.EventPointType.Guild;
                var timer = Instantiate(_eventTimerPrefab);
                timer.Init(epModel.EventStatusEvent, EventTimerInterval);
                timer.transform.SetParent(_eventTable);
                timer.transform.localScale = Vector3.one;
                eventAssetsLoaded++;

                if (evt.ShouldShowEventProgress)
                {
                    var rewards = Instantiate(_eventRewardsPrefab);
                    var nextEp = rewards.GetComponentInChildren<NextEpRewardCell>();
                    var currentRank = rewards.GetComponentInChildren<CurrentRankRewardCell>();
                    rewards.transform.SetParent(_eventTable);
                    rewards.transform.localScale = Vector3.one;
                    eventAssetsLoaded++;

                    var hasGuildEpReward = evt.EnableGuildEp;
                    var hasGuildLbReward = evt.EnableGuildLb;

                    if (nextEp != null)
                    {
                        nextEp.gameObject.SetActive(hasGuildEpReward);
                        if (hasGuildEpReward)
                        {
                            var score = epModel.Score;
                            GamerReward.RewardItem item;
                            var epToGo = ThriftMasterData.EpRewards.GetNextGamerRewardItem(evt.Id, score, Const.EventPointType.Guild, out item);
                            nextEp.Setup(score, epToGo, item);
                        }
                    }

                    if (currentRank != null)
                    {
                        currentRank.gameObject.SetActive(hasGuildLbReward);
                        if (hasGuildLbReward)
                        {
                            var rank = epModel.Rank;
                            var item = ThriftMasterData.LeaderboardRewards.GetCurrentGamerRewardItem(evt.Id, rank, Const.EventPointType.Guild);
                            currentRank.Setup(rank, item);

                            // Outside a series the rank reward shows no timer. Inside one, it
                            // counts to this event's end while the event timer counts to the
                            // series end.
                            if (!evt.SeriesId.HasValue)
                            {
                                currentRank.HideTimer();
                            }
                            else
                            {
                                currentRank.InitTimer(evt.EndAt, EventTimerInterval, null);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Yields one asset path per event, in list order, built from each event's background prefab
    /// name.
    /// </summary>
    private IEnumerable<string> GetPvpEventPrefabs(List<EventStatus.Event> eventList)
    {
        foreach (var evt in eventList)
        {
            yield return AssetPath.GetPvpMenuAssetPath(evt.PvpBackgroundPrefab);
        }
    }

	private void LoadTab(Tab tab) {
		// The request tab buttons appear only for a locked guild and only when the player may
		// process requests. The request panel itself simply follows the chosen tab.
		var showRequestTab = _detail.Guild.Locked && _model.GamerGuild.CanProcessRequest;
		_request.SetActive(tab == Tab.Request);
		_requestTab.SetActive(showRequestTab && tab == Tab.Request);
		_requestTabOff.SetActive(showRequestTab && tab != Tab.Request);
		_requestBadge.SetActive(_detail.Requests.Count > 0);
		_requestCount.text = _detail.Requests.Count.ToString();
		// A new data source is built on every call, and its constructor assigns itself to
		// _requestTable. Each access to Requests filters the member list again.
		new _GuildRequestDataSource(_requestTable, _requestCellPrefab, _detail.Requests, Visit, Process);

        _event.SetActive(tab == Tab.Event);
        _eventTab.SetActive(eventAssetsLoaded > 0 && tab == Tab.Event);
        _eventTabOff.SetActive(eventAssetsLoaded > 0 && tab != Tab.Event);

        _info.SetActive(tab == Tab.Info);
		_infoTab.SetActive(tab == Tab.Info);
		_infoTabOff.SetActive(tab != Tab.Info);

		_editButton.SetActive(_model.GamerGuild.CanEdit);
		_memberCount.text = string.Format("{0}/{1}", _detail.Members.Count, Const.MaxGuildMembers);

		_humhubButton.SetActive(ThriftMasterData.AvailableFeature.IsFeatureAvailable(Const.AvailableFeatures.Humhub));
	}

	private void Process(GamerGuild gamerGuild, bool accept) {
		_model.Process(gamerGuild.Id, accept, Processed, HandleError);
	}


	private void Processed(long requestedId, bool accept) {
		Show();
	}


	/// <summary>
	/// Feeds pending join requests to _requestTable. Each cell gets its request plus both
	/// callbacks: Visit for a click, and Process for accept or refuse.
	/// </summary>
	private class _GuildRequestDataSource : IUITableViewDataSource {

		private UITableView _tableView;

		private GameObject _requestCellPrefab;

		private List<GamerGuild> _requests;

        private Action<GamerGuild> _onClick;

        private Action<GamerGuild, bool> _onProcess;


        private _GuildRequestDataSource() { }

		public _GuildRequestDataSource(UITableView tableView, GameObject requestCellPrefab, List<GamerGuild> requests, Action<GamerGuild> onClick, Action<GamerGuild, bool> onProcess) {
			_tableView = tableView;
			_requestCellPrefab = requestCellPrefab;
			_requests = requests;
			_tableView.DataSource = this;
			_onClick = onClick;
			_onProcess = onProcess;
		}

		public virtual int NumberOfColumns {
			get {
				var tableWidth = (_tableView.transform as RectTransform).rect.width;
				// Columns are the table width divided by one cell width plus spacing, rounded to
				// the nearest whole number. Example: width 1000, cell 300 and spacing 20 give
				// 1000/320 = 3.125, so 3 columns.
				return Mathf.RoundToInt(tableWidth / (GetCellWidth() + _tableView.HorizontalSpacing));
			}
		}

		public virtual int NumberOfCells {
			get {
                return _requests == null ? 0 : _requests.Count;
			}
		}

		public virtual float GetCellWidth() {
			return _requestCellPrefab.GetComponent<LayoutElement>().preferredWidth;
		}

		public virtual float GetCellHeightForRow(int row) {
			return _requestCellPrefab.GetComponent<LayoutElement>().preferredHeight;
		}

		/// <summary>
		/// All rows share a single reuse id, the prefab name, because every cell is a request cell.
		/// </summary>
		public virtual string GetReusableIdForRow(int row) {
			return _requestCellPrefab.name;
		}

		/// <summary>
		/// InitializeCell refills a reused cell and InstantiateCell builds a new one. Both bind the
		/// request found at index.
		/// </summary>
		public virtual void InitializeCell(int row, int index, Transform cell) {
			var requestCell = cell.GetComponent<GuildRequestCell>();
			requestCell.Initialize(_requests[index], _onClick, _onProcess);
		}

		public virtual Transform InstantiateCell(int row, int index) {
			var requestCell = GameObject.Instantiate<GameObject>(_requestCellPrefab).GetComponent<GuildRequestCell>();
			requestCell.Initialize(_requests[index], _onClick, _onProcess);
			return requestCell.transform;
		}
	}

	private enum Tab {
		Info = 0,
		Request = 1,
		Event = 2,
	}
}
