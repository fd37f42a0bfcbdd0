/*
 * Drives a one-column table of saved squad presets. It first asks the model to fetch the preset
 * slots, then becomes the table's data source, so rows are built from the model's static cell
 * list. Every cell gets save, load and details callbacks keyed by its row index. Save, load and
 * delete go through popups pushed on the MVP stack; a save or delete reloads the table once the
 * request returns, and a successful load pops the stack.
 */
using UnityEngine;
using UnityEngine.UI;
using BridaFen.MVP;
using BridaFen.Supernova.Client;

public class SquadPresetsSceneController : SceneController<SquadPresetsSceneModel>, IUITableViewDataSource
{
	[SerializeField] private SquadPresetsCell _cellPrefab = null;
	[SerializeField] private UITableView _tableView = null;

	public override void OnInitialized()
	{
		base.OnInitialized();

		// The data source is assigned only in the callback, so the table is not built until the
		// fetch has finished or a cached list was found.
		model.InitSquads(delegate
		{
			_tableView.DataSource = this;
		});
	}

	private void SaveSquad(int i)
	{
		// A squad with no commanders is refused before any request is sent.
		if (model.Decks.IsEmpty)
		{
			string title = BBLocalization.Get("squadPreset_save_empty_title", "Can't Save Favorite");
			string message = BBLocalization.Get("squadPreset_save_empty_message", "Your current squad doesn't have any commanders to save.");
			PopupModel popup = StandardPopupDataModel.Ok(title, message);
			Singleton<MVPStack>.Instance.Push(new Popup(popup, popup.scene));
			return;
		}

		// An empty (null) slot is written straight away; an occupied slot asks for confirmation
		// before it is overwritten. Either way the table reloads after the request callback,
		// whether or not it succeeded.
		if (SquadPresetsSceneModel.Cells[i] == null)
		{
			model.SaveSquad(i, _tableView.ReloadData);
		}
		else
		{
			string title = BBLocalization.Get("squadPreset_save_confirm_title", "Overwrite Favorite?");
			string message = BBLocalization.Get("squadPreset_save_confirm_message", "Are you sure?");
			PopupModel popup = StandardPopupDataModel.CancelOk(title, message, delegate
			{
				model.SaveSquad(i, _tableView.ReloadData);
			});
			Singleton<MVPStack>.Instance.Push(new Popup(popup, popup.scene));
		}
	}

	private void LoadSquad(int i)
	{
		var squad = SquadPresetsSceneModel.Cells[i];
		if (squad == null)
		{
			Log.Error("Trying to load null squad preset in slot {0}", i);
			return;
		}

		string title;

		// If every commander in the preset is missing, the popup offers only OK, and dismissing it
		// deletes the slot rather than loading it.
		var counter = squad.CountMissingObjects();
		if (counter.characters >= squad.CharacterCount)
		{
			title = BBLocalization.Get("squadPreset_load_allCommandersMissing_title", "Favorite Empty");
			string message = BBLocalization.Get("squadPreset_load_allCommandersMissing_message", "All commanders missing.");
			PopupModel popup = StandardPopupDataModel.Ok(title, message, delegate
			{
				model.DeleteSquad(i, _tableView.ReloadData);
			});
			Singleton<MVPStack>.Instance.Push(new Popup(popup, popup.scene));
		}
		else
		{
			title = BBLocalization.Get("squadPreset_load_confirm_title", "Load Favorite?");
			string message = BBLocalization.Get("squadPreset_load_confirm_message", "Are you sure?");
			// Each line is appended and then formatted before the next one is added, so each {0}
			// receives its own count. For example, 2 missing commanders and 1 missing equipment
			// give "Are you sure?\nThere are 2 commanders missing.\nThere is 1 equipment missing."
			if (counter.characters == 1)
				message += '\n' + BBLocalization.Get("squadPreset_load_missingCommander_singular", "There is {0} commander missing.");
			else if (counter.characters > 1)
				message += '\n' + BBLocalization.Get("squadPreset_load_missingCommander", "There are {0} commanders missing.");
			message = string.Format(message, counter.characters);
			if (counter.equipments == 1)
				message += '\n' + BBLocalization.Get("squadPreset_load_missingEquipment_singular", "There is {0} equipment missing.");
			else if (counter.equipments > 1)
				message += '\n' + BBLocalization.Get("squadPreset_load_missingEquipment", "There are {0} equipments missing.");
			message = string.Format(message, counter.equipments);

			PopupModel popup = StandardPopupDataModel.CancelOk(title, message, delegate
			{
				string err;
				// On failure, err holds the model's message. The captured title variable is reused
				// for the error popup.
				if (model.LoadSquad(i, out err))
				{
					Singleton<MVPStack>.Instance.Pop();
				}
				else
				{
					title = BBLocalization.Get("squadPreset_load_error_title", "Can't Load Favorite");
					PopupModel errorMessage = StandardPopupDataModel.Ok(title, err);
					Singleton<MVPStack>.Instance.Push(new Popup(errorMessage, errorMessage.scene));
				}
			});
			Singleton<MVPStack>.Instance.Push(new Popup(popup, popup.scene));
		}
	}

	private void ShowSquadDetails(int i)
	{
		// The details scene receives the slot index together with the owning squad's deck type,
		// race boosts and current event.
		var scene = new SquadPresetsDetailSceneModel ();
		scene.SquadIndex = i;
		scene.DeckType = model.DeckType;
		scene.RaceBoosts = model.RaceBoosts;
		scene.CurrentEvent = model.CurrentEvent;

		Singleton<MVPStack>.Instance.Push(new Scene(SceneName.SquadPresetsDetailScene, scene));
	}

	public int NumberOfColumns
	{
		get { return 1; }
	}

	public int NumberOfCells
	{
		// Cells is static and stays null until a fetch succeeds; until then the table has zero
		// rows.
		get { return SquadPresetsSceneModel.Cells == null ? 0 : SquadPresetsSceneModel.Cells.Count; }
	}

	public float GetCellWidth()
	{
		// Every row uses the prefab's preferred size and name, so all rows have the same size and
		// share one reuse id.
		return _cellPrefab.GetComponent<LayoutElement>().preferredWidth;
	}

	public float GetCellHeightForRow(int row)
	{
		return _cellPrefab.GetComponent<LayoutElement>().preferredHeight;
	}

	public string GetReusableIdForRow(int row)
	{
		return _cellPrefab.name;
	}

	/// <summary>
	/// Reused cells and new cells both go through SetupCell, so a reused cell is bound to its new
	/// row and callbacks.
	/// </summary>
	public void InitializeCell(int row, int index, Transform cell)
	{
		SquadPresetsCell squadCell = cell.GetComponent<SquadPresetsCell>();
		SetupCell(squadCell, row);
	}

	public Transform InstantiateCell(int row, int index)
	{
		SquadPresetsCell squadCell = Instantiate(_cellPrefab);
		SetupCell(squadCell, row);
		return squadCell.transform;
	}

	private void SetupCell(SquadPresetsCell squadCell, int row)
	{
		squadCell.Init(row, model);

		squadCell.OnSave = SaveSquad;
		squadCell.OnLoad = LoadSquad;
		squadCell.OnDetails = ShowSquadDetails;
	}
}
