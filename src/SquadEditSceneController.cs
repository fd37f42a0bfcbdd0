/*
 * Scene for editing one squad, built on a SquadEditModel. Init sets up the squad view with pickup,
 * release and click callbacks, checks stage restrictions, labels the squad and hides the remove
 * area. Picking up a squad commander shows the remove area, and dropping there clears that
 * commander's slot. Clicking a commander opens a permanence popup for one the event marks as dead,
 * and a commander popup for any other.
 */
using UnityEngine;
using UnityEngine.UI;
using BridaFen.MVP;

/// <summary>
/// Squad edit scene controller.
/// </summary>
public class SquadEditSceneController : RosterSelectionSceneController
{
	protected override string SortModeKey
	{
		get { return "EditSquadSortMode"; }
	}
	protected override string FilterModeKey
	{
		get { return "EditSquadFilterMode"; }
	}

	public GameObject showHideSpCostContainer;
	public RemoveDropArea removeArea;
	public SquadInitializer squad;
	public Text squadNumber;
	public SquadRestrictionController restrictionsButton;
	SquadEditModel currentModel;
	SquadRestrictionsChecker restrictionsChecker;

	protected override void Init()
	{
		base.Init();

		// The SP cost toggle is shown only for Platoon decks.
		showHideSpCostContainer.SetActive(model.DeckType == Const.DeckType.Platoon);

		currentModel = sceneModel as SquadEditModel;
		squad.Init(currentModel.Decks, 
		           currentModel.CurrentDeckIndex, 
		           currentModel.DeckType, 
		           currentModel.RaceBoosts, null, 
		           OnSquadCommanderPickup, 
		           OnSquadCommanderRelease, 
		           OnCommanderClicked);

		// With no positive StageId the checker is null. That null is passed on to the squad and
		// the restrictions button, and is also used by OnRestrictionsClick.
		restrictionsChecker = currentModel.StageId > 0 ? new SquadRestrictionsChecker(currentModel.StageId, currentModel.Decks) : null;
		squad.CheckSquadRestrictions(restrictionsChecker, currentModel.CurrentDeckIndex);
		// Runs the refresh once by hand for the starting deck. Later refreshes come through
		// onRefreshDeck, which is assigned just below.
		OnSquadRefresh(currentModel.CurrentDeckIndex);

		squad.onRefreshDeck = OnSquadRefresh;
		// Non-Pvp decks show "ui_squad" formatted with index + 1; for example, index 2 shows as
		// squad 3. Pvp decks show "ui_arena".
		squadNumber.text = currentModel.DeckType != Const.DeckType.Pvp ?  string.Format(BBLocalization.Get("ui_squad"), currentModel.CurrentDeckIndex + 1) : BBLocalization.Get("ui_arena");

		// The remove area is given an empty commander model and stays hidden until
		// OnSquadCommanderPickup shows it.
		var dragDropModel = new CommanderDragDropModel(null);
		removeArea.SetModel(dragDropModel);
		removeArea.onRemove += OnRemoveCommander;
		removeArea.gameObject.SetActive(false);
	}

	protected override void OnCommanderClicked(CharacterStats stats)
	{
		if (stats != null)
		{
			if (currentModel.CurrentEvent != null && currentModel.CurrentEvent.IsCharacterDead(stats.Id))
			{
				// After the popup's action the table is reloaded, keeping its scroll position, and
				// only this commander's squad slot is refreshed.
				var model = new PermanenceItemsPopupModel(currentModel.CurrentEvent.Id, stats.Id, () =>
				{
					SaveScrollPosition();
					tableView.ReloadData();
					StartCoroutine(ScrollToPosition());
					var deckIndex = currentModel.Decks.GetDeck(currentModel.CurrentDeckIndex).GetCharacterIndex(stats.Id);
					squad.RefreshCommanderAt(deckIndex);
				});
				Singleton<MVPStack>.Instance.Push(new Popup(model, model.scene));
			}
			else
			{
				// The tag comes from the commander's squad slot. Failing that, it is the current
				// squad or arena label when the character is in the decks, and otherwise it stays
				// null.
				var commander = GetSlot(stats);

				string tag = null;
				if (commander != null)
				{
					tag = commander.GetSquadLabelText();
				}
				else
				{
					var editModel = sceneModel as SquadEditModel;
					if (editModel.Decks.IsCharacterInDeck(stats.Id))
					{
						tag = editModel.DeckType != Const.DeckType.Pvp ? string.Format(BBLocalization.Get("ui_squad"), editModel.CurrentDeckIndex + 1) : BBLocalization.Get("ui_arena");
					}
				}

				var popupModel = new CommanderPopupModel(stats, tag, model.RaceBoosts);
				Singleton<MVPStack>.Instance.Push(new Popup(popupModel, popupModel.scene));
			}
		}
	}

	void OnRemoveCommander(CharacterStats stats)
	{
		// The slot is cleared only when both indices are non-negative. RefreshSlot and hiding the
		// area happen either way.
		DeckPosition pos = model.Decks.GetCharacterDeckPosition(stats.Id);
		if (pos.deckIndex > -1 && pos.slotIndex > -1)
		{
			model.Decks.ReplaceCharacterAt(pos, null);
		}

		RefreshSlot(stats);
		removeArea.gameObject.SetActive(false);
	}

	void OnSquadCommanderPickup()
	{
		removeArea.gameObject.SetActive(true);
	}

	void OnSquadCommanderRelease()
	{
		removeArea.gameObject.SetActive(false);
	}

	void OnSquadRefresh(int deckIndex)
	{
		// Re-runs the stage restriction check for the deck just refreshed, using the checker from
		// Init, which may be null.
		restrictionsButton.CheckStageSquadRestrictions(restrictionsChecker, deckIndex);
	}

	#region UI
	public void OnFavoritesClick()
	{
		var model = new SquadPresetsSceneModel(sceneModel as SquadEditModel);
		Singleton<MVPStack>.Instance.Push(new Scene(SceneName.SquadPresetsScene, model));
	}

	public void OnRestrictionsClick()
	{
		var popupModel = new SquadRestrictionsPopupModel(restrictionsChecker, currentModel.CurrentDeckIndex);
		Singleton<MVPStack>.Instance.Push(new Popup(popupModel, popupModel.scene));
	}
	#endregion
}
