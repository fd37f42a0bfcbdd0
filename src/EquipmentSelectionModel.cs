/*
 * Builds the equipment selection list from the Equipment sequence a subclass supplies. Each
 * GetItems call copies that sequence into a fresh list, sorts it by the mode named in sortMode and
 * instantiates one card per entry, and each card's click goes to the subclass's SelectionHandler.
 * Because the copy and sort repeat on every call, a paged request sees the current contents, and
 * its slice must fall within ItemCount.
 */
using System;
using System.Collections.Generic;
using BridaFen.SceneTransitionManager;
using BridaFen.Supernova.Client;
using UnityEngine;

public abstract partial class EquipmentSelectionModel<T> : SelectionModel where T : EquipmentSelectionHandler
{
	public CharacterStats SelectedCharacter;
	
	protected EquipmentSelectionModel()
	{
	}
	
	/// <summary>
	/// Counts by enumerating, because Equipment is a lazy sequence with no count of its own.
	/// </summary>
	public override int ItemCount 
	{ 
		get 
		{ 
			int count = 0;
			foreach (EquipmentStats stats in Equipment)
			{
				count++;
			}
			
			return count;
		}
	}

	public override int NumOfLines { get { return 8; } }
	public override int NumOfAdditionalLinesToBalance { get { return 1; } }
	
	public abstract IEnumerable<EquipmentStats> Equipment { get; }
	public abstract T SelectionHandler { get; set; }
	
	public override IEnumerable<GameObject> GetItems(string sortMode)
	{
		// Cards are built lazily, one per step of the caller's enumeration.
		foreach (EquipmentStats w in GetEquipment(sortMode))
			yield return (BuildEquipment(w, sortMode));
	}
	
	public override IEnumerable<GameObject> GetItems(string sortMode, int index, int count)
	{
		// GetRange throws when index plus count passes the end of the list: with 12 items, index 8
		// and count 8 fails, while index 8 and count 4 returns the last four.
		foreach (EquipmentStats w in GetEquipment(sortMode).GetRange(index, count))
			yield return BuildEquipment(w, sortMode);
	}
	
	/// <summary>
	/// A new card for each item; a click goes to the selection handler.
	/// </summary>
	private GameObject BuildEquipment(EquipmentStats equipment, string sortMode)
	{
		var cardObj = Instantiate(SceneController.equipmentPrefab) as GameObject;
		cardObj.GetComponent<EquipmentSelectionInitializer>().Initialize(equipment, true, sortMode, SelectionHandler.OnClick);
		return cardObj;
	}

	/// <summary>
	/// Unlike the commander list, no secondary name order is applied, so equal entries can change
	/// places between sorts.
	/// </summary>
	private List<EquipmentStats> GetEquipment(string mode)
	{
		var equipment = new List<EquipmentStats>();
		
		foreach(EquipmentStats equip in Equipment)
		{
			equipment.Add(equip);
		}
		
		// Matching ignores case, and an unknown mode leaves enumeration order.
		foreach(EquipmentStatsSortMode sortMode in SortModes)
		{
			if (String.Compare(sortMode.Name, mode, true) == 0)
			{
				sortMode.Sort(equipment);
				break;
			}
		}
		
		return equipment;
	}
	
	/// <summary>
	/// Every mode sorts in descending order, so Newest puts the latest DateAquired first and Rarity
	/// the highest rarity; a new set of modes is created on each enumeration.
	/// </summary>
	public override IEnumerable<SortMode> SortModes
	{
		get
		{
			yield return new EquipmentStatsSortMode("Newest", (list) => list.Sort((a, b) => b.DateAquired.CompareTo(a.DateAquired)));
			// Strongest ranks by StatSum: Hp 100, Attack 30, Defense 20 and Wisdom 10 give 160,
			// which comes before a piece summing to 150.
			yield return new EquipmentStatsSortMode("Strongest", (list) => list.Sort((a, b) => StatSum(b).CompareTo(StatSum(a))));
			yield return new EquipmentStatsSortMode("Rarity", (list) => list.Sort((a, b) => b.Rarity.CompareTo(a.Rarity)));
			yield return new EquipmentStatsSortMode("Hp", (list) => list.Sort((a, b) => b.Hp.CompareTo(a.Hp)));
			yield return new EquipmentStatsSortMode("ATK", (list) => list.Sort((a, b) => b.Attack.CompareTo(a.Attack)));
			yield return new EquipmentStatsSortMode("DEF", (list) => list.Sort((a, b) => b.Defense.CompareTo(a.Defense)));
			yield return new EquipmentStatsSortMode("WIS", (list) => list.Sort((a, b) => b.Wisdom.CompareTo(a.Wisdom)));
		}
	}
	
	private int StatSum(EquipmentStats stats)
	{
		return stats.Hp + stats.Attack + stats.Defense + stats.Wisdom;
	}
	
	private class EquipmentStatsSortMode : SortMode
	{
		public EquipmentStatsSortMode(string name, Action<List<EquipmentStats>> sort) : base(name)
		{
			Sort = sort;
		}
		
		public Action<List<EquipmentStats>> Sort { get; private set; }
	}
}
