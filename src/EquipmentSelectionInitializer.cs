/*
 * Fills one equipment card with its name, rarity, thumbnail, in-use marker and a stat line. Clicks
 * go to the callback given to Initialize, together with the stored stats.
 */
using System;
using UnityEngine;

public class EquipmentSelectionInitializer : MonoBehaviour
{
	public UILabel nameLabel;
	public GameObject inUseLabel;
	public UILabel statLabel;
	public UIButton button;
	public GameObject rarityContainer;
	public BBItemThumbnail itemThumbnail;
	
	private EquipmentStats equipmentStats;
	private SelectionInfo SelectionInfo;
	private Action<EquipmentStats> onClick;

	public void Initialize(EquipmentStats stats, bool isEquipmentAvailable, string sortMode, Action<EquipmentStats> onClick)
	{
		this.onClick = onClick;
		
		nameLabel.text = stats.Name;
		CharacterStats.SetRarity(stats.Rarity, rarityContainer, false);
		itemThumbnail.LoadThumbnail(stats.ProductType, stats.ID);
		// The button and the stat label are optional on this card. An unavailable item gets a
		// disabled button and no click listener.
		if (button != null)
		{
			button.tweenTarget = itemThumbnail.GetTweenTarget();
			if (!isEquipmentAvailable)
			{
				button.isEnabled = false;
			}
			else
			{
				button.onClick.Add(new EventDelegate(() => OnButtonClick()));
			}
		}
			
		inUseLabel.SetActive(stats.IsInUse);
		equipmentStats = stats;
		if (statLabel != null)
		{
			statLabel.text = GetStatBySortMode(sortMode);
		}
	}
	
	public string GetStatBySortMode(string sortMode)
	{
		switch(sortMode){
		case "Hp":
			return "HP " + equipmentStats.Hp;
		case "ATK":
			return "ATK " + equipmentStats.Attack;
		case "DEF":
			return "DEF " + equipmentStats.Defense;
		case "WIS":
			return "WIS " + equipmentStats.Wisdom;
		default:
			// Any other sort mode leaves the stat line empty, whereas the commander card falls
			// back to showing the level.
			return string.Empty;
		}
	}
	
	private void OnButtonClick()
	{
		if (onClick != null)
		{
			onClick(equipmentStats);
		}
	}
}
