/*
 * Drives a table scene that lists equipment from an EquipmentTableViewModel and serves as that
 * table's data source. Init reads the model, restores the saved sort and filter for the current
 * tab, fetches the list and binds the table. Tab switches rerun Init, while filter changes and
 * equip callbacks refetch through RefreshList. Initialized slots are tracked by cell instance id
 * so the stats toggle can reach the cells on screen. An optional remove row at the top shifts
 * every data index down by one.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using BridaFen.MVP;

public class EquipmentSelectionSceneController : SelectionSceneController<EquipmentTableViewModel>
{
	public event Action<Transform> OnInitializeCell;
	public event Action<Transform> OnInstantiateCell;
	private const string RemoveRowKey = "RemoveRow";
	private const string NormalRowKey = "NormalRow";
	public GameObject removeCellPrefab;
	
	public InventoryExpansionController invExpController;
	public EquipmentMultiSellController multiSellController;
	public EquipmentTabController tabController;
	
	protected List<EquipmentStats> CurrentEquipmentList;
	/// <summary>
	/// Keyed by cell instance id, so a reused cell overwrites its own entry instead of adding a
	/// second one.
	/// </summary>
	protected readonly Dictionary<int, EquipmentSlotInitializer> equipments = new Dictionary<int, EquipmentSlotInitializer> ();

	private bool showRemove;
	protected bool showStats;
	
	/// <summary>
	/// Sort and filter modes are held per tab: Gear uses the _gear fields, and every other product
	/// type shares the _soul ones.
	/// </summary>
	private string _soulSortMode = string.Empty;
	private string _gearSortMode = string.Empty;
	private string _soulFilterMode = string.Empty;
	private string _gearFilterMode = string.Empty;

	public Const.ProductType CurrentProductType {
		get {
			return model.ProductType;
		}
	}

	protected override string DefaultSortMode {
		get {
			return "Newest";
		}
	}

	protected override string DefaultFilterMode {
		get {
			return Const.EquipmentFilterType.None.ToString ();
		}
	}

	/// <summary>
	/// The persistence keys follow the same split, so any non-Gear type reads and writes the soul
	/// keys.
	/// </summary>
	protected override string SortModeKey {
		get {
			return model.EquipmentProductType == Const.EquipmentViewProductType.Gear ? "GearSelectionSortMode" : "SoulSelectionSortMode";
		}
	}
	
	protected override string FilterModeKey {
		get {
			return model.EquipmentProductType == Const.EquipmentViewProductType.Gear ? "GearSelectionFilterMode" : "SoulSelectionFilterMode";
		}
	}

	protected override string CurrentSortMode {
		get {
			return model.EquipmentProductType == Const.EquipmentViewProductType.Gear ? _gearSortMode : _soulSortMode;
		}
		set {
			if (model.EquipmentProductType == Const.EquipmentViewProductType.Gear )
				_gearSortMode = value;
			else
				_soulSortMode = value;
				
		}
	}

	protected override string CurrentFilterMode {
		get {
			return model.EquipmentProductType == Const.EquipmentViewProductType.Gear ? _gearFilterMode : _soulFilterMode;
		}
		set {
			if (model.EquipmentProductType == Const.EquipmentViewProductType.Gear)
				_gearFilterMode = value;
			else
				_soulFilterMode = value;
		}
	}

	public override int NumberOfCells {
		get {
			// The remove row adds one cell: 10 items with showRemove give 11 cells, with row 0 as
			// the remove cell.
			return showRemove ? CurrentEquipmentList.Count + 1 : CurrentEquipmentList.Count;
		}
	}

	public override string GetReusableIdForRow(int row) {
		if (row == 0 && showRemove)
			return RemoveRowKey;
		return NormalRowKey;
	}

	public override void InitializeCell(int row, int index, Transform cell) {
		// With the remove row present, index 0 is that row, so data rows use index-1; for example,
		// index 3 shows CurrentEquipmentList[2].
		int realIndex = index;
		if (showRemove) {
			realIndex--;
			if (index == 0 && row == 0) {
				var removeSlot = cell.GetComponent<RemoveSlot>();
				if (removeSlot != null) {
					removeSlot.SetOnRemove(OnRemoveItem);
					return;
				}
			}
		}
		var slot = cell.GetComponent<EquipmentSlotInitializer>();	
		if (slot != null) {
			var onItemClick = new Action<EquipmentStats>(OnItemClicked);
			// Sacrifice mode sends clicks to the sacrifice popup instead of the equip flow.
			if (model.Mode == EquipmentTableViewModel.EquipmentSelectionMode.SoulSacrifice)
				onItemClick = new Action<EquipmentStats>(OnSelectSacrificeSoul);

			slot.Initialize(CurrentEquipmentList[realIndex], CurrentSortMode, CurrentFilterMode, onItemClick);
			// Recording the slot under its cell's id lets IsTogglable and
			// RefreshStatsForEquipments see what reused cells hold now.
			equipments[cell.GetInstanceID()] = slot;

			slot.ShowStats(showStats);
		}
		
		if (OnInitializeCell != null) {
			OnInitializeCell(cell);
		}
	}
	
	public override Transform InstantiateCell(int row, int index) {
		// The remove cell comes from its own prefab and does not raise OnInstantiateCell.
		if (showRemove && row == 0 && index == 0) {
			var go = Instantiate(removeCellPrefab) as GameObject;
			return go.transform;
		}
		
		var gameObject = Instantiate(cellPrefab) as GameObject;
		
		if (OnInstantiateCell != null) {
			OnInstantiateCell(gameObject.transform);
		}
		
		return gameObject.transform;
	}

	public override void Awake() {
		base.Awake();
		// Both tabs start from the defaults; Init then overwrites the current tab's pair with the
		// saved values.
		_soulSortMode = DefaultSortMode;
		_gearSortMode = DefaultSortMode;
		_soulFilterMode = DefaultFilterMode;
		_gearFilterMode = DefaultFilterMode;
	}
	
	public void Reload() {
		Init();
	}

	/// <summary>
	/// Order matters here: showRemove and the current modes are set before the list is fetched and
	/// the table gets this data source, because NumberOfCells and InitializeCell read them.
	/// </summary>
	protected override void Init() {
		showRemove = model.ShowRemove;
		if (multiSellController != null) {
			multiSellController.CancelMultiSelect();
		}

		if (tabController != null) {
			InitializeTabController();
		}
		
		if (invExpController != null) {
			invExpController.RemindInventoryFull = model.RemindInventoryFull;
			invExpController.Type = model.EquipmentProductType == Const.EquipmentViewProductType.Gear
				? InventoryExpansionController.ExpansionType.Gear 
				: InventoryExpansionController.ExpansionType.Soul;
		}
		
		var sortModes = model.SortModes;
		var sortNames = new List<string>();
		foreach (var smode in sortModes) {
			sortNames.Add(smode.Name);
		}
		
		var filterModes = model.FilterModes;
		var filterNames = new List<string>();
		foreach (var fmode in filterModes) {
			filterNames.Add(fmode.Name);
		}
		
		// load saved states
		CurrentSortMode = GetSavedSortMode();
		CurrentFilterMode = GetSavedFilterMode();
		
		// initialize buttons
		sortButton.Init(sortNames, CurrentSortMode, OnSort, () => { filterButton.Expand(false); });
		// Opening either dropdown collapses the other one through these callbacks.
		filterButton.Init(filterNames, CurrentFilterMode, OnFilter, () => { sortButton.Expand(false); });
		
		// fetch equipments
		CurrentEquipmentList = model.GetItems(CurrentSortMode, CurrentFilterMode);
		
		// init data source
		tableView.DataSource = this;
		
		UpdateItemCount();
		
		if (multiSellController != null) {
			multiSellController.CanMultiSell = model.CanMultiSell;
		}

		// The stats flag is restored in a coroutine rather than right away.
		StartCoroutine (WaitAndShowHideStats ());
	}

	protected virtual void InitializeTabController() {
		tabController.Init(model.EquipmentProductType,
		                   model.LockTabs,
		                   OnGearTab,
		                   OnSoulTab);
	}

	/// <summary>
	/// Until the end of the frame, showStats keeps its previous value. If the saved value is false,
	/// the tracked slots are not refreshed here.
	/// </summary>
	private IEnumerator WaitAndShowHideStats() {
		yield return new WaitForEndOfFrame();
		showStats = GetData("showStats", false);
		if (showStats) {
			RefreshStatsForEquipments();
		}
	}
	
	protected virtual void UpdateItemCount() {
		itemCount.text = model.ItemCountText;
	}

	/// <summary>
	/// Sorting reorders the current list in place without refetching, so the filtered contents stay
	/// as they are.
	/// </summary>
	protected override void OnSort(int index, string sortMode) {
		SaveSortMode(sortMode);
		model.SortList(ref CurrentEquipmentList, sortMode);
		tableView.ReloadData();
	}
	
	/// <summary>
	/// A filter change refetches the list from the model instead of filtering the current one.
	/// </summary>
	protected override void OnFilter(int index, string filterMode) {
		SaveFilterMode(filterMode);
		RefreshList();
	}

	protected override string GetSavedFilterMode() {
		// Sacrifice mode ignores any saved filter and starts with None.
		return EquipmentTableViewModel.EquipmentSelectionMode.SoulSacrifice == model.Mode ? "None" : base.GetSavedFilterMode();
	}
	
	protected virtual void OnItemClicked(EquipmentStats stats) {
		// With a selected character, this is the equip-into-slot flow: confirm replacing that
		// slot's current item, then pop the scene.
		if (model.SelectedCharacter != null) {
			var srcEquipment = model.SelectedCharacter.GetEquipmentAtIndex(model.EquipmentSlotIndex);
			EquipmentManager.ConfirmEquip(srcEquipment, stats, model.EquipmentSlotIndex, model.SelectedCharacter, () => 
			{ 
				Singleton<MVPStack>.Instance.Pop();
			});
			return;
		}else{
			if (stats.IsInUse) {//	カーソルが装備されている武器の場合は装備を外すことができる
				EquipmentManager.ConfirmUnEquip(stats, () => { RefreshList(); });
			}
			//cursolがinventoryに存在する武器の場合
			else {
				// The first callback opens the roster selection scene with an assign model; the
				// second refreshes both the list and the count.
				EquipmentManager.SelectEquipment(stats, 
				() => { // this is for assorting equipments
					var assignModel = new EquipmentAssignTableViewModel(stats, null);
					Singleton<MVPStack>.Instance.Push(new Scene(SceneName.RosterSelectionScene, assignModel), StackBehaviour.None);
				}, 
				() => { RefreshList(); UpdateItemCount(); });
			}
		}
	}
	
	/// <summary>
	/// Switching tabs sets the model's type and reruns Init, which restores that tab's saved modes
	/// and refetches the list.
	/// </summary>
	protected virtual void OnGearTab() {
		model.EquipmentProductType = Const.EquipmentViewProductType.Gear;
		Init();
	}

	protected virtual void OnSoulTab() {
		model.EquipmentProductType = Const.EquipmentViewProductType.Soul;
		Init();
	}


	private void OnSelectSacrificeSoul(EquipmentStats stats) {
		var popupModel = new SacrificeSoulPopupModel(model.SelectedCharacter,
			model.AwakenStats,
			Const.SacrificeSoulState.Available,
			stats.ID,
			() =>{
				// Raycasts on this scene are turned off from confirm onward; only the cancel
				// callback turns them back on.
				BBUtils.SetRaycastEnabled(this.gameObject, false);
				DoSoulSacrifice(stats);
			},
			() =>{
				BBUtils.SetRaycastEnabled(this.gameObject, true);
			},
			false);
			Singleton<MVPStack>.Instance.Push(new Popup(popupModel, popupModel.scene, true), StackBehaviour.None);
		}
	
	
		private void DoSoulSacrifice(EquipmentStats stats) {
			// On success this reports the SOULSACRIFICE event, plus an AWAKEN event if the
			// character is now awakened, then pops the scene.
			EquipmentManager.SacrificeSoul((SoulStats)stats, model.SelectedCharacter.Id, model.AwakenStats, 
				result => {
	
					var analyticsParams = new Dictionary<string, object>();
					analyticsParams.Add("charId", model.SelectedCharacter.Id);
					analyticsParams.Add("soulId", stats.ID);
					analyticsParams.Add("stat", model.AwakenStats.ToString());
					Reporting.ReportAnalytics("CORE", "SOULSACRIFICE", analyticsParams);
	
					if (model.SelectedCharacter.IsCharacerAwaken) {
						var awakenAnalyticsParams = new Dictionary<string, object>();
						awakenAnalyticsParams.Add("charId", model.SelectedCharacter.Id);
						Reporting.ReportAnalytics("CORE", "AWAKEN", awakenAnalyticsParams);
					}
	
					// Setting earned SoulSacrificeParam 
					var commanderView = (CommanderDetailModel) model.PrevView.Model;
					// Hands the outcome, including whether this sacrifice newly awakened the
					// character, to the previous view's model.
					if (commanderView != null){
						commanderView.SoulSacrificeParam = new SoulSacrificeParam(model.SelectedCharacter, (SoulStats)stats, 
							model.AwakenStats, result.NewlyAwakened);
				}

				Singleton<MVPStack>.Instance.Pop();
			});
	}

	private void OnRemoveItem() {
		// Remove acts only when a character is selected: it clears that character's slot, then
		// pops the scene.
		if (model.SelectedCharacter != null) {
			EquipmentManager.Unequip(model.SelectedCharacter, model.EquipmentSlotIndex, () =>
			{
				Singleton<MVPStack>.Instance.Pop();
			});
		}
	}
	
	private void RefreshList() {
		CurrentEquipmentList = model.GetItems(CurrentSortMode, CurrentFilterMode);
		tableView.ReloadData();
	}

	
	private void OnEnable() {
		// Inventory expansions refresh the count label only while this component is enabled;
		// OnDisable detaches the handler.
		InventoryExpansionController.OnExpanded += UpdateItemCount;
	}
	
	private void OnDisable() {
		InventoryExpansionController.OnExpanded -= UpdateItemCount;
	}
	
	public void ShowHideStats() {
		// The toggle is ignored unless some tracked slot holds equipment; otherwise the new value
		// is applied to the slots and saved.
		if (!IsTogglable) {
			return;
		}
		
		showStats = !showStats;
		RefreshStatsForEquipments();
		
		SaveData("showStats", showStats);
	}
	
	private bool IsTogglable {
		get {
			var equippedCount = 0;
			foreach (var initializer in equipments.Values) {
				equippedCount += initializer.EquipmentStats == null ? 0 : 1;
			}	
			return equippedCount > 0;
		}
	}
	
	private void RefreshStatsForEquipments() {
		foreach (var initializer in equipments.Values) {
			// Slots without equipment are hidden whatever the flag says.
			initializer.ShowStats(initializer.EquipmentStats != null && showStats);
		}
	}
	
}
