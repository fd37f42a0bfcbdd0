/*
 * Feeds a selection list with equipment cards. The subclass supplies Equipment and the OnClick
 * handler. GetItems copies Equipment into a list, sorts it with the mode whose name matches, and
 * then instantiates one initialized card per item as the caller enumerates. SortModes builds fresh
 * EquipmentStatsSortMode objects on every read, each wrapping a descending List.Sort comparison.
 * The paged GetItems sorts the whole list before taking its range, so every page follows the same
 * full order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BridaFen.SceneTransitionManager;
using BridaFen.Supernova.Client;
using UnityEngine;

public abstract class EquipmentSelectionModel : SelectionModel
{
    #region implemented abstract members of SelectionModel

    /// <summary>
    /// Enumerates Equipment once just to count it, so a lazy Equipment is evaluated again for each
    /// list.
    /// </summary>
    public override int ItemCount {
        get {
            var count = 0;
            foreach (var equipment in Equipment) {
                count++;
            }
            return count;
        }
    }

    public override int NumOfLines {
        get { return 8; }
    }

    public abstract Action<EquipmentStats> OnClick { get; } 

	public abstract IEnumerable<EquipmentStats> Equipment { get; }

    public override IEnumerable<GameObject> GetItems(string sortMode)
    {
        // Because of yield, no card is built until enumeration, and enumerating the result twice
        // instantiates a second set of cards.
        foreach (var equipment in GetEquipment(sortMode))
        {
            yield return BuildEquipment(equipment, sortMode);
        }
    }

    public override IEnumerable<GameObject> GetItems(string sortMode, int index, int count)
    {
        // GetRange throws ArgumentOutOfRangeException when index or count is negative or index +
        // count passes the end; for example, index 8 and count 8 on 12 items fail. Because this is
        // an iterator, the throw comes on first enumeration, not at the call.
        foreach (var equipment in GetEquipment(sortMode).GetRange(index, count))
        {
            yield return BuildEquipment(equipment, sortMode);
        }
    }

    /// <summary>
    /// Cards are never pooled here; each call instantiates a new prefab, and every item is passed
    /// as available.
    /// </summary>
    private GameObject BuildEquipment(EquipmentStats equipment, string sortMode)
    {
        // The new card has no parent set here; placing and destroying it is left to the caller.
        var cardObj = Instantiate(SceneController.equipmentPrefab) as GameObject;
        var init = cardObj.GetComponent<EquipmentSelectionInitializer>();
        init.Initialize(equipment, true, sortMode, OnClick);
        return cardObj;
    }

    private List<EquipmentStats> GetEquipment(string mode)
    {
        var equipment = new List<EquipmentStats>();
        // Copying into a new list first means the sort never reorders the collection Equipment
        // exposes.
        foreach (var eq in Equipment) {
            equipment.Add(eq);
        }

        // Case-insensitive name match; no match leaves Equipment's order. Sorts are descending and
        // not stable.
        foreach (var sortMode in SortModes)
        {
            // Compare is called with ignoreCase true, so "atk" picks the "ATK" mode.
            if (string.Compare(sortMode.Name, mode, true) == 0)
            {
				((EquipmentStatsSortMode)sortMode).Sort(equipment);

                break;
            }
        }

        return equipment;
    }

	public override IEnumerable<SortMode> SortModes
	{
		get
		{
			// Comparing b to a makes every order descending, here with the latest DateAquired
			// first.
			yield return new EquipmentStatsSortMode("Newest", list => list.Sort((a, b) => b.DateAquired.CompareTo(a.DateAquired)));
			// Same four-stat sum as for characters.
			yield return new EquipmentStatsSortMode("Strongest", list => list.Sort((a, b) => StatSum(b).CompareTo(StatSum(a))));
			yield return new EquipmentStatsSortMode("Rarity", list => list.Sort((a, b) => b.Rarity.CompareTo(a.Rarity)));
			yield return new EquipmentStatsSortMode("Hp", list => list.Sort((a, b) => b.Hp.CompareTo(a.Hp)));
			yield return new EquipmentStatsSortMode("ATK", list => list.Sort((a, b) => b.Attack.CompareTo(a.Attack)));
			yield return new EquipmentStatsSortMode("DEF", list => list.Sort((a, b) => b.Defense.CompareTo(a.Defense)));
			yield return new EquipmentStatsSortMode("WIS", list => list.Sort((a, b) => b.Wisdom.CompareTo(a.Wisdom)));
		}
	}
	
	private int StatSum(EquipmentStats stats)
	{
		// For example, 100 HP, 20 ATK, 15 DEF and 5 WIS give 140.
		return stats.Hp + stats.Attack + stats.Defense + stats.Wisdom;
	}

	private class EquipmentStatsSortMode : SortMode
	{
		public EquipmentStatsSortMode(string name, Action<List<EquipmentStats>> sort) : base(name)
		{
			this.Sort = sort;
		}
		
		public Action<List<EquipmentStats>> Sort { get; private set; }
	}
    #endregion
}
