/*
 * Fills one table cell with an equipment entry. Initialize stores the stats and the click
 * callback, then sets the info component, a one-line stat label picked from the filter or sort
 * mode, the stat panel values and whether the button is interactable. Clicks hand the stored stats
 * back to the callback, and ShowStats toggles the stat panel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class EquipmentSlotInitializer : MonoBehaviour
{
	[SerializeField]
	protected Text statLabel;
	[SerializeField]
	protected EquipmentInfoComponent equipmentInfo;
	[SerializeField]
	protected GameObject[] statObjects;
	[SerializeField]
	protected BBButton button;
	public CommonStatsUIReference statsReference;
	
	public EquipmentStats EquipmentStats {get; private set;}

	protected event Action<EquipmentStats> onClick;

	public void Initialize(EquipmentStats stats, string sortMode, string filterMode, Action<EquipmentStats> onClick)
	{
		this.onClick = onClick;
		this.EquipmentStats = stats;
		
		equipmentInfo.Initialize(this.EquipmentStats);
		
		if (statLabel != null) {
			var text = GetStatDisplayText(filterMode, sortMode);
			statLabel.text = text;
			
			// The stat decorations show only when a label was produced; for example, filter None
			// with sort Newest gives empty text and hides them.
			bool objectsEnabled = !string.IsNullOrEmpty(text);
			if (statObjects != null && statObjects.Length > 0)
			{
				foreach (var obj in statObjects)
				{
					obj.SetActive(objectsEnabled);
				}
			}
		}
		
		if (statsReference != null) {
			statsReference.SetValues(stats);
		}
		
		if (button != null) {
			// A null stats entry leaves the button disabled.
			button.interactable = stats != null && stats.IsClickable;
		}
	}
	
	protected string GetStatDisplayText(string filterMode, string sortMode) {
		string text = string.Empty;
		
		if (this.EquipmentStats != null) {
			// filter by filter then sort
			text = GetStatText(this.EquipmentStats, filterMode);
			if (string.IsNullOrEmpty(text)) {
				text = GetStatText(this.EquipmentStats, sortMode);
			}
		}
		
		return text;
	}

	private string GetStatText(EquipmentStats stats, string mode)
	{
		string text;
		
		switch (mode) {
		case "HP":
			text = "HP " + stats.Hp;
			break;
		case "ATK":
			text = "ATK " + stats.Attack;
			break;
		case "DEF":
			text = "DEF " + stats.Defense;
			break;
		case "WIS":
			text = "WIS " + stats.Wisdom;
			break;
			
		default:
			text = string.Empty;
			break;
		}
		
		return text;
	}

	public void OnButtonClick()
	{
		if (onClick != null)
		{
			onClick(this.EquipmentStats);
		}
	}

	public void ShowStats(bool value) {
		if (statsReference == null)
			return;

		// Entries that do not support stats keep the panel hidden whatever value says; null stats
		// follow value.
		if (this.EquipmentStats != null && !this.EquipmentStats.SupportStats) {
			statsReference.Show(false);
			return;
		}
		else {
			statsReference.Show(value);
		}
	}
	
}
