/*
 * Drives a scrollable roster list as the table view's data source, turning the model's sorted and
 * filtered characters into cells and sending each tap to a handler chosen by the model's selection
 * mode. Init reads the sort and filter modes, fetches the current list, binds the table and starts
 * coroutines that restore the scroll position and load the saved display toggles. When the model
 * asks for it, a remove cell sits in front of the characters, so every cell index is shifted by
 * one. Initialized slots are kept by instance id so the stats and SP-cost toggles can be applied
 * to all of them at once.
 */
using BridaFen.MVP;
using System;
using System.Collections;
using System.Collections.Generic;
using BridaFen;
using BridaFen.Supernova.Client;
using UnityEngine;
using UnityEngine.UI;

public class RosterSelectionSceneController : SelectionSceneController<RosterTableViewModel>
{
	/// <summary>
	/// Raised at the end of InitializeCell, but not for the remove cell, which returns early; the
	/// empty delegate lets it be invoked without a null check.
	/// </summary>
	public event Action<Transform> OnInitializeCell = delegate {};

	public event Action<Transform> OnInstantiateCell = delegate {};

	/// <summary>
	/// Returned by GetReusableIdForRow so remove cells and commander cells are kept apart when
	/// cells are reused.
	/// </summary>
	private const string RemoveRowKey = "RemoveRow";
	private const string NormalRowKey = "NormalRow";
	public GameObject removeCellPrefab;
	public ScrollRect scrollRect;
	public InventoryExpansionController invExpController;
	public RosterMultiSellController multiSellController;
	public BBButton collectionButton;
	public TipsButton tipsButton;
	/// <summary>
	/// The list every cell index points into; OnFilter replaces it and OnSort reorders it in place.
	/// </summary>
	protected List<CharacterStats> CurrentCharacterList;
	private bool showRemove;
	/// <summary>
	/// Keyed by Unity instance id, so a reused cell that is initialized again overwrites its own
	/// entry instead of adding a second one.
	/// </summary>
	protected readonly Dictionary<int, RosterCommanderInitializer> commanders = new Dictionary<int, RosterCommanderInitializer>();
	protected SquadRestrictionsChecker squadRestrictionsChecker;

	protected override string SortModeKey
	{
		get { return "CommanderSelectionSortMode"; }
	}

	protected override string FilterModeKey
	{
		get { return "CommanderSelectionFilterMode"; }
	}

	#region Decluttering Stats Settings

	/// <summary>
	/// Loaded from saved data one frame after Init; the toggle methods keep this and _showSpCost
	/// from both being true.
	/// </summary>
	protected bool _showStats { get; private set; }
	protected bool _showSpCost { get; private set; }

	public string ShowStatsSaveKey
	{
		// One key per deck type, so each deck type remembers its own choice.
		get { return string.Format("showStats_{0}", model.DeckType); }
	}

	public string ShowSpCostSaveKey
	{
		get { return string.Format("showSpCost_{0}", model.DeckType); }
	}
	#endregion

	#region UITableViewDataSource

	public override int NumberOfCells
	{
		// With the remove row, 5 characters give 6 cells.
		get { return showRemove ? CurrentCharacterList.Count + 1 : CurrentCharacterList.Count; }
	}

	public override void InitializeCell(int row, int index, Transform cell)
	{
		int characterIndex = index;
		if (showRemove)
		{
			// With the remove row, cell index 3 shows character 2.
			characterIndex -= 1;
			if (index == 0 && row == 0)
			{
				// Remove Item cell
				var removeSlot = cell.GetComponent<RemoveSlot>();
				if (removeSlot != null)
				{
					removeSlot.SetOnRemove(OnRemove);
					return;
				}
			}
		}

		var commanderSlot = cell.GetComponent<RosterCommanderInitializer>();
		if (commanderSlot != null)
		{
			// The default opens the details scene; the modes below replace it.
			Action<CharacterStats> onClick = OnCommanderClicked;
			if (model.Mode == RosterTableViewModel.RosterSelectionMode.EquipmentAssign)
			{
				onClick = OnEquipmentAssign;
			}
			else if (model.Mode == RosterTableViewModel.RosterSelectionMode.ResearchAssign)
			{
				onClick = OnResearchAssign;
			}
			else if (model.Mode == RosterTableViewModel.RosterSelectionMode.EquipmentSwapSelect)
			{
				onClick = OnEquipmentSwapSelect;
			}
			else if (model.Mode == RosterTableViewModel.RosterSelectionMode.MaxLevelBoost)
			{
				onClick = OnMaxLevelBoostSelect;
			}

			// Characters dead in the current event get their slot initialized with canView false.
			bool canView = true;
			if (model.CurrentEvent != null && model.CurrentEvent.IsCharacterDead(CurrentCharacterList[characterIndex].Id))
			{
				canView = false;
			}

			commanderSlot.Initialize(CurrentCharacterList[characterIndex], CurrentSortMode, model.Decks, model.DeckType,
				model.RaceBoosts, onClick, null, null, RefreshSlot, canView);

			// The restrictions are checked against the current deck only in squad editing;
			// otherwise no checker is passed and deck 1 is used.
			var stageModel = sceneModel as SquadEditModel;
			if (stageModel != null)
			{
				commanderSlot.CheckStageSquadRestrictions(squadRestrictionsChecker, stageModel.CurrentDeckIndex);
			}
			else
			{
				commanderSlot.CheckStageSquadRestrictions(null, 1);
			}
			AddStatsReference(commanderSlot);
		}
		OnInitializeCell(cell);
	}

	/// <summary>
	/// Registers the slot and applies the current toggles, so a reused cell matches the rest of the
	/// list.
	/// </summary>
	protected void AddStatsReference(RosterCommanderInitializer initializer)
	{
		commanders[initializer.GetInstanceID()] = initializer;
		initializer.statsReference.Show(_showStats);
		if (initializer.spCostReference != null)
		{
			initializer.spCostReference.Show(_showSpCost);
		}
	}

	public override string GetReusableIdForRow(int row)
	{
		if (row == 0 && showRemove)
		{
			return RemoveRowKey;
		}

		return NormalRowKey;
	}

	public override Transform InstantiateCell(int row, int index)
	{
		// Remove Item cell
		if (showRemove && row == 0 && index == 0)
		{
			// OnInstantiateCell is not raised for the remove cell.
			var removeCell = (GameObject)Instantiate(removeCellPrefab);
			return removeCell.transform;
		}

		var cell = (GameObject)Instantiate(cellPrefab);					
		OnInstantiateCell(cell.transform);
		return cell.transform;
	}

	#endregion

	public void Reload()
	{
		Init();
	}

	protected override void Init()
	{
		// A stage id of zero or less means no squad restrictions are checked.
		squadRestrictionsChecker = model.StageId <= 0
			? null
			: new SquadRestrictionsChecker(model.StageId, null);
		var sortModes = model.SortModes;
		showRemove = model.ShowRemove;

		List<string> sortModeStrings = new List<string>();
		foreach (var sortMode in sortModes)
		{
			sortModeStrings.Add(sortMode.Name);
		}

		var filterModes = model.FilterModes;
		List<string> filterModeStrings = new List<string>();
		foreach (var filterMode in filterModes)
		{
			filterModeStrings.Add(filterMode.Name);
		}

		sortButton.Init(sortModeStrings, CurrentSortMode, OnSort);
		filterButton.Init(filterModeStrings, CurrentFilterMode, OnFilter);

		// The list is fetched with the current sort and filter modes.
		CurrentCharacterList = model.GetItems(CurrentSortMode, CurrentFilterMode);

		tableView.DataSource = this;

		if (invExpController != null)
		{
			invExpController.RemindInventoryFull = model.RemindInventoryFull;
			invExpController.Type = InventoryExpansionController.ExpansionType.Roster;
		}

		if (multiSellController != null)
		{
			multiSellController.CancelMultiSelect();
			multiSellController.CanMultiSell = model.CanMultiSell;
		}

		UpdateTitle();
		// Both coroutines wait for a frame, so they run after the table has had a chance to lay
		// out its cells.
		StartCoroutine(ScrollToPosition());
		StartCoroutine(ShowStatsForFirstTime());
		UpdateItemCount();
		if (collectionButton != null)
		{
			collectionButton.gameObject.SetActive(model.Mode == RosterTableViewModel.RosterSelectionMode.Roster);
		}
		UpdateTipsButton();
	}

	protected virtual void UpdateTipsButton()
	{
		if (tipsButton != null)
		{
			tipsButton.SetInfoSource(model.HelpInfoKey);
		}
	}

	public void OnCollectionClick()
	{
		SceneRouter.ToCharacterCollection(StackBehaviour.None);
	}

	private void UpdateItemCount()
	{
		itemCount.text = model.ItemCountText;
	}

	protected virtual void UpdateTitle()
	{
		if (model.Mode == RosterTableViewModel.RosterSelectionMode.EquipmentAssign)
		{
			title.text = BBLocalization.Get("ui_title_select_commander");
		}
		else if (model.Mode == RosterTableViewModel.RosterSelectionMode.ResearchAssign)
		{
			title.text = BBLocalization.Get("ui_title_select_commander");
		}
		else if (model.Mode == RosterTableViewModel.RosterSelectionMode.EquipmentSwapSelect)
		{
			title.text = BBLocalization.Get("ui_title_select_commander");
		}
	}

	protected override void OnSort(int index, string sortMode)
	{
		SaveSortMode(sortMode);
		// Sorting reorders the list in place, while filtering fetches a new list from the model.
		model.SortList(ref CurrentCharacterList, sortMode);
		tableView.ReloadData();
	}

	protected override void OnFilter(int index, string filterMode)
	{
		SaveFilterMode(filterMode);
		CurrentCharacterList = model.GetItems(CurrentSortMode, CurrentFilterMode);
		tableView.ReloadData();
	}

	protected virtual void OnCommanderClicked(CharacterStats stats)
	{
		if (stats == null)
		{
			return;
		}

		// Taps are ignored while a modal is on top of the stack.
		if (MVPStack.Instance.Peek().IsModal)
		{
			return;
		}

		if (model.CurrentEvent != null && model.CurrentEvent.IsCharacterDead(stats.Id))
		{
			// A dead character opens a popup instead; its callback saves the scroll, reloads the
			// cells and scrolls back.
			var popupModel = new PermanenceItemsPopupModel(model.CurrentEvent.Id, stats.Id, () =>
			{
				SaveScrollPosition();
				tableView.ReloadData();
				StartCoroutine(ScrollToPosition());
				return;
			});
			MVPStack.Instance.Push(new Popup(popupModel, popupModel.scene));
			return;
		}

		var characterIndex = GetCharacterIndex(CurrentCharacterList, stats);
		SaveScrollPosition();
		// The whole current list and the index are passed, so the details scene starts on the
		// tapped character.
		var commanderDetailModel = new CommanderDetailModel(CurrentCharacterList.ToArray(),
			characterIndex, model.RaceBoosts, model.Decks);
		MVPStack.Instance.Push(new Scene(SceneName.CommanderDetailsScene, commanderDetailModel));
	}

	private void OnEquipmentAssign(CharacterStats stats)
	{
		// The mode-specific model is reached by casting through object; the mode stored in the
		// model decides which handler runs.
		var equipmentAssignModel = (EquipmentAssignTableViewModel)(object)model;
		if (equipmentAssignModel != null && stats != null)
		{
			var characterIndex = GetCharacterIndex(CurrentCharacterList, stats);
			var commanderDetailModel = new CommanderDetailModel(CurrentCharacterList.ToArray(), characterIndex,
				model.RaceBoosts, model.Decks, equipmentAssignModel.SelectedEquipment, MVPStack.Instance.Peek(), false);
			MVPStack.Instance.Push(new Scene(SceneName.CommanderDetailsScene, commanderDetailModel));
		}
	}

	private void OnResearchAssign(CharacterStats stats)
	{
		var researchAssignModel = (ResearchAssignTableViewModel)(object)model;
		if (researchAssignModel != null && stats != null)
		{
			var squadText = GetSquadText(stats);

			// Confirming the popup pops the stack; if ShowPopup is false, nothing is shown.
			var popupModel = new ResearchAssignPopupModel(stats, researchAssignModel.Research.Id, squadText, () =>
			{
				MVPStack.Instance.Pop();
				return;
			});

			if (popupModel.ShowPopup)
			{
				MVPStack.Instance.Push(new Popup(popupModel, popupModel.scene));
			}
		}
	}

	private void OnEquipmentSwapSelect(IGamerCharacterStats stats)
	{
		var vm = (EquipmentSwapSelectTableViewModel)(object)model;
		var squadText = GetSquadText(stats);

		var popupModel = new EquipmentSwapCommanderPopupModel(stats, squadText, model.RaceBoosts, () =>
		{
			// Swaps equipment between the view model's character and the chosen one, then pops the
			// stack when the swap finishes.
			EquipmentManager.SwapAll(vm.CharacterStats, stats, () =>
			{
				MVPStack.Instance.Pop();
			});
			return;
		});

		if (popupModel.ShowPopup)
		{
			MVPStack.Instance.Push(new Popup(popupModel, popupModel.scene));
		}
	}

	private void OnMaxLevelBoostSelect(CharacterStats stats)
	{
		var vm = (MaxLevelBoostSelectionSceneModel)(object)model;
		// Declared before it is assigned, so the lambda can capture it and read its before and new
		// boost values when confirmed.
		MaxLevelBoostPopupModel popupModel = null;
		popupModel = new MaxLevelBoostPopupModel(vm.BaseCharacter, stats, () =>
		{
			// The choice closes once the boost is applied, back on the base's details.
			vm.Boost(stats, popupModel.MaxLevelBoostBefore, popupModel.NewMaxLevelBoost, () =>
			{
				MVPStack.Instance.Pop();
			});
		});
		MVPStack.Instance.Push(new Popup(popupModel, popupModel.scene));
	}

	private string GetSquadText(IGamerCharacterStats stats)
	{
		// Returns an empty string when the character has no slot among the current cells.
		var roasterSlot = GetSlot(stats);
		var squadText = string.Empty;
		if (roasterSlot != null)
		{
			squadText = roasterSlot.GetSquadLabelText();
		}
		return squadText;
	}

	protected int GetCharacterIndex(List<CharacterStats> list, CharacterStats targetCharacter)
	{
		// Returns the list's count when there is no match; for a 3-item list that is 3.
		int index = 0;
		foreach (CharacterStats character in list)
		{
			if (character.Id == targetCharacter.Id)
			{
				break;
			}
			index++;
		}
		return index;
	}

	protected void RefreshSlot(CharacterStats stats)
	{
		if (stats == null)
		{
			return;
		}
		var slot = GetSlot(stats);
		if (slot != null)
		{
			slot.UpdateSquadText();
			slot.statsReference.Show(_showStats);
			if (slot.spCostReference != null)
			{
				slot.spCostReference.Show(_showSpCost);
			}
		}
	}

	protected RosterCommanderInitializer GetSlot(IGamerCharacterStats stats)
	{
		// Searches only slots found under contents, so a character without a current cell gives
		// null.
		var slots = contents.GetComponentsInChildren<RosterCommanderInitializer>();
		foreach (var slot in slots)
		{
			if (slot.GetCharacter().Id == stats.Id)
			{
				return slot;
			}
		}
		return null;
	}

	private void OnRemove()
	{
		// Acts only in research assignment and only when a commander is assigned.
		if (model.Mode == RosterTableViewModel.RosterSelectionMode.ResearchAssign)
		{
			var researchAssignModel = (ResearchAssignTableViewModel)(object)model;
			var commander = researchAssignModel.AssignedCharacter;
			var research = researchAssignModel.Research;
			if (commander != null)
			{
				string commanderName = commander.Name;
				string researchName = research.Name;
				var notifModel = StandardPopupDataModel.CancelOk("Remove", "Would you like to remove " + commanderName + " from " + researchName + "?", () =>
				{
					// The doubled braces are format escapes, so research id 7 gives the body
					// {"research_id":7}; the stack is popped when the response arrives.
					BBRequest.Instance.Post("/research/remove", string.Format("{{\"research_id\":{0}}}",  
						research.Id), (SupernovaResponseData<SyncResponse> response) => 
						{
				    		MVPStack.Instance.Pop();
				    	});
				}, null);
				MVPStack.Instance.Push(new Popup(notifModel, notifModel.scene));
			}
		}
	}

	protected IEnumerator ScrollToPosition()
	{
		// Waits a frame so the content is laid out before the normalized position is set.
		yield return 0;
		scrollRect.verticalNormalizedPosition = model.ScrollPosition;
	}

	protected void SaveScrollPosition()
	{		
		model.ScrollPosition = scrollRect.verticalNormalizedPosition;
		var stackItem = MVPStack.Instance.Peek();
		// Writes the model, with its scroll position, back into the top stack item, so returning
		// to this scene can restore the position.
		stackItem.Model = model;
	}

	private void OnEnable()
	{
		// The handler is subscribed to the static event only while this object is enabled.
		InventoryExpansionController.OnExpanded += UpdateItemCount;
	}

	private void OnDisable()
	{
		InventoryExpansionController.OnExpanded -= UpdateItemCount;
	}

	public IEnumerator ShowStatsForFirstTime()
	{
		// Waits until the end of the frame so the cells have been initialized and registered in
		// commanders.
		yield return new WaitForEndOfFrame();
		_showStats = GetData(ShowStatsSaveKey, false);
		_showSpCost = GetData(ShowSpCostSaveKey, false);

		// SP cost can show only for the Platoon deck type; if both flags were saved as true, SP
		// cost wins.
		if (_showSpCost && model.DeckType != Const.DeckType.Platoon)
		{
			_showSpCost = false;
		}

		if (_showSpCost)
		{
			RefreshShowHideSpCostForCommanders();
		}
		else if (_showStats)
		{
			RefreshStatsForCommanders();
		}
	}

	public void ShowHideCommanderStats()
	{
		// Does nothing until at least one registered slot holds a character.
		if (!IsTogglable)
		{
			return;
		}

		_showStats = !_showStats;
		// Turning stats on turns SP cost off. For example, with stats off and SP cost on, this
		// sets stats on, and ShowHideSpCost turns SP cost off, finds the check false and saves it;
		// there is no further recursion.
		if (_showStats && _showSpCost)
		{
			ShowHideSpCost();
		}
		RefreshStatsForCommanders();
		SaveData(ShowStatsSaveKey, _showStats);
	}

	public void ShowHideSpCost()
	{
		if (!IsTogglable)
		{
			return;
		}

		_showSpCost = !_showSpCost;
		// Turning SP cost on turns stats off through the same mutual call.
		if (_showSpCost && _showStats)
		{
			ShowHideCommanderStats();
		}
		RefreshShowHideSpCostForCommanders();
		SaveData(ShowSpCostSaveKey, _showSpCost);
	}

	private bool IsTogglable
	{
		get
		{
			// Counts the slots that hold a character; one is enough.
			var commanderCharacters = 0;
			foreach (var commander in commanders.Values)
			{
				var character = commander.GetCharacter();
				commanderCharacters += character == null ? 0 : 1;
			}
			return commanderCharacters > 0;
		}
	}

	private void RefreshStatsForCommanders()
	{
		foreach (var commander in commanders.Values)
		{
			var character = commander.GetCharacter();
			// Slots without a character always hide their stats.
			commander.statsReference.Show(character != null && _showStats);
		}
	}

	private void RefreshShowHideSpCostForCommanders()
	{
		foreach (var commander in commanders.Values)
		{
			// Some slots have no SP-cost view and are skipped.
			if (commander.spCostReference == null)
			{
				continue;
			}
			var character = commander.GetCharacter();
			commander.spCostReference.Show(character != null && _showSpCost);
		}
	}
}
