using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One favourite slot of the presets list: its number, whether it holds a squad, and save, load
/// and details buttons that report the slot's row.
/// </summary>
public class SquadPresetsCell : MonoBehaviour
{
	public Text slotLabel;
	public GameObject emptyContainer;
	public BBButton loadButton;
	public BBButton detailsButton;

	public Action<int> OnSave;
	public Action<int> OnLoad;
	public Action<int> OnDetails;

	int row;

	public void Init(int row, SquadPresetsSceneModel model)
	{
		this.row = row;
		// Cells holds null for an empty slot: only a filled slot can be loaded or looked at.
		bool filled = SquadPresetsSceneModel.Cells != null && row < SquadPresetsSceneModel.Cells.Count && SquadPresetsSceneModel.Cells[row] != null;
		if (slotLabel != null)
		{
			slotLabel.text = (row + 1).ToString();
		}
		if (emptyContainer != null)
		{
			emptyContainer.SetActive(!filled);
		}
		if (loadButton != null)
		{
			loadButton.interactable = filled;
		}
		if (detailsButton != null)
		{
			detailsButton.interactable = filled;
		}
	}

	public void OnSaveButton()
	{
		if (OnSave != null)
		{
			OnSave(row);
		}
	}

	public void OnLoadButton()
	{
		if (OnLoad != null)
		{
			OnLoad(row);
		}
	}

	public void OnDetailsButton()
	{
		if (OnDetails != null)
		{
			OnDetails(row);
		}
	}
}
