/*
 * Backs a selectable list of the player's gear or souls. It builds filter and sort modes for the
 * current product type, reads the matching collection from the Gamer model and wraps each entry in
 * a stats object. It then filters those objects and sorts them by the chosen mode. One constructor
 * sets it up for equipping an item into a character's slot. The other sets it up for choosing a
 * soul to sacrifice during awakening, which locks the tabs and adds an awakening validity check.
 * In GetItems, GetFilteredList runs first and SortList then reorders that same list in place.
 */
using System.Collections.Generic;
using System;
using BridaFen.Common;
using BridaFen.MVP;


public class EquipmentTableViewModel : SelectionTableViewModel<EquipmentStats>
{
	/// <summary>
	/// Leaves Mode at EquipToCharacter (the enum's first value), the slot index at 0 and
	/// SelectedCharacter null, so filtering excludes no slot item.
	/// </summary>
	public EquipmentTableViewModel() {}
	/// <summary>
	/// In equip mode, EquipmentSlotIndex names the character slot whose current item
	/// FilterCurrentSelectedEquipment hides from the list.
	/// </summary>
	public EquipmentTableViewModel(IGamerCharacterStats selected, int equipmentIndex, Const.EquipmentViewProductType equipmentProductType,
		bool showRemove)
	{
		SelectedCharacter = selected;
		EquipmentProductType = equipmentProductType;
		ShowRemove = showRemove;

		Mode = EquipmentSelectionMode.EquipToCharacter;
		EquipmentSlotIndex = equipmentIndex;
	}

	/// <summary>
	/// In sacrifice mode the type is fixed to Soul. The awakening entry for the character's
	/// Awakening value is looked up in master data, with null as the fallback. When it is null,
	/// FilterSacrificeSouls rejects every soul.
	/// </summary>
	public EquipmentTableViewModel(IGamerCharacterStats selected, Const.Stats stats, StackItem prevScene, int currentSacrificedSoulId)
	{
		SelectedCharacter = selected;
		EquipmentProductType = Const.EquipmentViewProductType.Soul;
		ShowRemove = false;
		characterAwakening = SuperNovaModelManager.Instance.Get<ThriftMasterData.MasterData>().CharacterAwakening.TryGetValue(selected.Character.Awakening, null);
		AwakenStats = stats;
		LockTabs = true;

		Mode = EquipmentSelectionMode.SoulSacrifice;
		PrevView = prevScene;

		// An id of zero or below means no soul is currently sacrificed. Any other id is turned
		// into a SoulStats for the validity check.
		currentlySacrificedSoul = currentSacrificedSoulId <= 0 ? null : new SoulStats(currentSacrificedSoulId);
	}

	public IGamerCharacterStats SelectedCharacter
	{
		get; private set;
	}

	public virtual Const.EquipmentViewProductType EquipmentProductType
	{
		get; set;
	}

	public bool ShowRemove
	{
		get; private set;
	}

	public bool LockTabs
	{
		get; private set;
	}

	public EquipmentSelectionMode Mode
	{
		get;
		private set;
	}

	public int EquipmentSlotIndex
	{
		get;
		private set;
	}

	public Const.Stats AwakenStats
	{
		get;
		private set;
	}

	public StackItem PrevView
	{
		get;
		private set;
	}

	private SoulStats currentlySacrificedSoul;
	private ThriftMasterData.CharacterAwakening characterAwakening = null;

	public bool RemindInventoryFull { get; set; }
	public bool CanMultiSell {get; set;}

	public enum EquipmentSelectionMode
	{
		EquipToCharacter,
		SoulSacrifice,
	}

	/// <summary>
	/// Material maps to Item. Any other unlisted value logs an error and also falls back to Item.
	/// </summary>
	public virtual Const.ProductType ProductType
	{
		get
		{
			if(EquipmentProductType == Const.EquipmentViewProductType.Gear)
				return Const.ProductType.Gear;
			else if(EquipmentProductType == Const.EquipmentViewProductType.Soul)
				return Const.ProductType.Soul;
			else if(EquipmentProductType == Const.EquipmentViewProductType.Material)
				return Const.ProductType.Item;
			else
				Log.Error("Unsupported EquipmentProductType: "+EquipmentProductType);
			return Const.ProductType.Item;
		}
	}

	/// <summary>
	/// The reverse of ProductType, but only for Gear and Soul. Anything else, Item included, logs
	/// an error and returns Material.
	/// </summary>
	public static Const.EquipmentViewProductType GetEquipmentViewProductType(Const.ProductType productType)
	{
		if(productType == Const.ProductType.Gear)
		{
			return Const.EquipmentViewProductType.Gear;
		}
		else if(productType == Const.ProductType.Soul)
		{
			return Const.EquipmentViewProductType.Soul;
		}
		
		Log.Error("Unsupported ProductType: "+productType);
		return Const.EquipmentViewProductType.Material;
	}

	public override string ItemCountText
	{
		get
		{
			// Builds "count/max". For example, 12 souls with a maximum of 50 gives "12/50". For
			// Material both values stay at their defaults, giving "0/0".
			var gamer = SuperNovaModelManager.Instance.Get<Gamer>();
			int currentSize = 0;
			string maxSize = "0";
			
			if(EquipmentProductType == Const.EquipmentViewProductType.Gear)
			{
				currentSize = gamer.Gear.Count;
				maxSize = gamer.MaxGearWithExtraSlots.ToString();
			}
			else if(EquipmentProductType == Const.EquipmentViewProductType.Soul)
			{
				currentSize = gamer.Souls.Count;
				maxSize = gamer.MaxSoulWithExtraSlots.ToString();
			}

			return string.Format("{0}/{1}", currentSize, maxSize);
		}
	}

	protected override IEnumerable<FilterMode> BaseFilterModes
	{
		get
		{
			// The None filter accepts everything and is yielded first for every type. Equipped and
			// Unequipped are yielded last.
			yield return new EquipmentStatsFilterMode(Const.EquipmentFilterType.None.ToString(), equipment => {return true;});
			if(EquipmentProductType == Const.EquipmentViewProductType.Gear)
			{
				// Each gear filter keeps the items with a positive value in the named stat.
				yield return new EquipmentStatsFilterMode(Const.EquipmentFilterType.HP.ToString(), equipment => { return equipment.Hp > 0; });
				yield return new EquipmentStatsFilterMode(Const.EquipmentFilterType.ATK.ToString(), equipment => { return equipment.Attack > 0; });
				yield return new EquipmentStatsFilterMode(Const.EquipmentFilterType.DEF.ToString(), equipment => { return equipment.Defense > 0; });
				yield return new EquipmentStatsFilterMode(Const.EquipmentFilterType.WIS.ToString(), equipment => { return equipment.Wisdom > 0; });

			}
			else if(EquipmentProductType == Const.EquipmentViewProductType.Soul)
			{
				// Soul filters compare Affinity with a soul type. An item that is not a SoulStats
				// fails the cast and is excluded.
				yield return new EquipmentStatsFilterMode(Const.EquipmentFilterType.Melee.ToString(), equipment => { var equipmentSoul = equipment as SoulStats; return equipmentSoul != null && equipmentSoul.Affinity == (int)Const.SoulType.Melee;});
				yield return new EquipmentStatsFilterMode(Const.EquipmentFilterType.Cavalry.ToString(), equipment => { var equipmentSoul = equipment as SoulStats; return equipmentSoul != null && equipmentSoul.Affinity == (int)Const.SoulType.Cavalry; });
				yield return new EquipmentStatsFilterMode(Const.EquipmentFilterType.Range.ToString(), equipment => { var equipmentSoul = equipment as SoulStats; return equipmentSoul != null && equipmentSoul.Affinity == (int)Const.SoulType.Range;});
			}
			// A positive EquippedBy counts as equipped and 0 as unequipped. A negative value
			// matches neither filter.
			yield return new EquipmentStatsFilterMode(Const.EquipmentFilterType.Equipped.ToString(), equipment => { return equipment.EquippedBy > 0; });
			yield return new EquipmentStatsFilterMode(Const.EquipmentFilterType.Unequipped.ToString(), equipment => { return equipment.EquippedBy == 0; });
		}
	}

	protected override IEnumerable<SortMode> BaseSortModes
	{
		get
		{
			// These display names are the keys SortList matches, ignoring case.
			yield return new EquipmentStatsSortMode("Newest", NewestSort);
			yield return new EquipmentStatsSortMode("Strongest", StrongestSort);
			yield return new EquipmentStatsSortMode("Rarity (Desc)", RarityDescSort);
			yield return new EquipmentStatsSortMode("Rarity (Asc)", RarityAscSort);
			yield return new EquipmentStatsSortMode("HP", HpSort);
			yield return new EquipmentStatsSortMode("ATK", AttackSort);
			yield return new EquipmentStatsSortMode("DEF", DefenseSort);
			yield return new EquipmentStatsSortMode("WIS", WisdomSort);
		}
	}
	public override List<EquipmentStats> GetItems(string sortMode, string filterMode)
	{
		// The filtered list is sorted in place. An unknown filter name gives an empty list, and an
		// unknown sort name leaves the order unchanged.
		List<EquipmentStats> equipmentList = GetFilteredList(filterMode);
		SortList(ref equipmentList, sortMode);
		return equipmentList;
	}

	public override void SortList(ref List<EquipmentStats> list, string sortMode)
	{
		foreach (var soulSortMode in SortModes)
		{
			// Only the first mode in SortModes whose name matches, ignoring case, is used.
			// CurrentSortMode stores the caller's string exactly as given.
			if (string.Compare(soulSortMode.Name, sortMode, true) == 0)
			{
				CurrentSortMode = sortMode;
				((EquipmentStatsSortMode)soulSortMode).Sort(list);
				break;
			}
		}
	}

	public override List<EquipmentStats> GetFilteredList(string filterMode)
	{
		List<EquipmentStats> allItems = new List<EquipmentStats>();
		List<EquipmentStats> filteredItems = new List<EquipmentStats>();

		foreach (var equipmentFilterMode in FilterModes)
		{
			if (string.Compare(equipmentFilterMode.Name, filterMode, true) == 0)
			{
				CurrentFilterMode = filterMode;
				EquipmentStatsFilterMode equipmentStatFilterMode = (EquipmentStatsFilterMode)equipmentFilterMode;
				// Only Soul and Gear load anything, so the Material type always produces an empty
				// list.
				if(EquipmentProductType == Const.EquipmentViewProductType.Soul)
				{
					// Each call builds fresh SoulStats or GearStats wrappers from the Gamer model,
					// so the list reflects the inventory at that moment.
					foreach(var soul in SuperNovaModelManager.Instance.Get<Gamer>().Souls.Values)
					{
						allItems.Add(new SoulStats(soul));
					}
				}
				else if(EquipmentProductType == Const.EquipmentViewProductType.Gear)
				{
					foreach(var gear in SuperNovaModelManager.Instance.Get<Gamer>().Gear.Values)
					{
						allItems.Add(new GearStats(gear));
					}
				}
				
				foreach(var item in allItems)
				{
					// An item is kept only if it passes the chosen filter, is not the item already
					// in the selected slot and passes AdditionalFilter. In sacrifice mode it must
					// also be a valid sacrifice for the awakening.
					if(equipmentStatFilterMode.Filter(item) && FilterCurrentSelectedEquipment(item) && AdditionalFilter(item))
					{
						if(Mode == EquipmentSelectionMode.SoulSacrifice &&
						   !FilterSacrificeSouls(item as SoulStats))
						{
							continue;
						}
						filteredItems.Add(item);
					}
				}

				// Stops after the first filter mode with a matching name, so the items are
				// gathered and filtered only once.
				break;
			}
		}
		
		return filteredItems;

	}

	/// <summary>
	/// A hook for subclasses; the base version accepts every item.
	/// </summary>
	protected virtual bool AdditionalFilter(EquipmentStats stats)
	{
		return true;
	}

	protected bool FilterSacrificeSouls(SoulStats soul)
	{
		// The item is rejected when the soul is null, as for gear after the as-cast, or when no
		// awakening entry was found.
		return soul != null && characterAwakening != null && characterAwakening.IsSoulValid(currentlySacrificedSoul, soul, AwakenStats);
	}

	protected bool FilterCurrentSelectedEquipment(EquipmentStats stats)
	{
		// With no selected character nothing is excluded. Otherwise the item whose UUID matches
		// the one in EquipmentSlotIndex is dropped, so the list does not offer the item already in
		// that slot.
		if(SelectedCharacter != null)
		{
			EquipmentStats equippedOnCharacter = SelectedCharacter.GetEquipmentAtIndex(EquipmentSlotIndex);
			if(equippedOnCharacter != null && equippedOnCharacter.UUID == stats.UUID)
			{
				return false;
			}
		}
		return true;
	}

	protected class EquipmentStatsSortMode : SortMode
	{
		public EquipmentStatsSortMode(string name, Func<EquipmentStats, EquipmentStats, int> sort) : base(name)
		{
			// Wraps the comparison in an action that sorts the whole list in place with List.Sort.
			Sort = list => list.Sort((a, b) => sort(a,b));
		}

		public Action<List<EquipmentStats>> Sort
		{
			get;
			private set;
		}
	}

	protected class EquipmentStatsFilterMode : FilterMode
	{
		public EquipmentStatsFilterMode(string name, Func<EquipmentStats, bool> filter) : base(name)
		{
			Filter = filter;
		}

		public Func<EquipmentStats, bool> Filter
		{
			get;
			private set;
		}
	}

	/// <summary>
	/// Sorts by Rarity ascending, then ID, then UUID, so two items compare equal only when all
	/// three match. For example, with rarity 3 for both, the item with ID 10 comes before the one
	/// with ID 12.
	/// </summary>
	private int RarityAscSort(EquipmentStats a, EquipmentStats b)
	{
		int result;
		result = a.Rarity.CompareTo(b.Rarity);
		if(result == 0)
		{
			result = a.ID.CompareTo(b.ID);
		}
		if(result == 0)
		{
			result = a.UUID.CompareTo(b.UUID);
		}
		return result;
	}

	private int RarityDescSort(EquipmentStats a, EquipmentStats b)
	{
		// Swapping the arguments reverses all three keys, so ties also fall in descending ID and
		// then UUID order.
		return RarityAscSort(b, a);
	}

	/// <summary>
	/// Used by Newest, Strongest and the four stat sorts. When the primary key ties, RarityAscSort
	/// breaks the tie.
	/// </summary>
	private int SortWithFallback(EquipmentStats a, EquipmentStats b, Func<EquipmentStats, EquipmentStats, int> sort, Func<EquipmentStats, EquipmentStats, int> fallbackSort)
	{
		int result = sort(a,b);
		if(result == 0)
		{
			result = fallbackSort(a, b);
		}
		return result;

	}
	private int NewestSort(EquipmentStats x, EquipmentStats y)
	{
		//sort greatest to smallest
		return SortWithFallback(x, y, (a,b) => b.DateAquired.CompareTo(a.DateAquired), RarityAscSort);
	}

	/// <summary>
	/// Sorts by TotalStats, highest first. For example, two items that both total 120 are then
	/// ordered by rarity ascending, so the lower-rarity one comes first.
	/// </summary>
	private int StrongestSort(EquipmentStats x, EquipmentStats y)
	{
		//sort greatest to smallest
		return SortWithFallback(x, y, (a,b) => b.TotalStats.CompareTo(a.TotalStats), RarityAscSort);
	}

	private int HpSort(EquipmentStats x, EquipmentStats y)
	{
		//sort greatest to smallest
		return SortWithFallback(x, y, (a,b) => b.Hp.CompareTo(a.Hp), RarityAscSort);
	}

	private int AttackSort(EquipmentStats x, EquipmentStats y)
	{
		//sort greatest to smallest
		return SortWithFallback(x, y, (a,b) => b.Attack.CompareTo(a.Attack), RarityAscSort);
	}

	private int DefenseSort(EquipmentStats x, EquipmentStats y)
	{
		//sort greatest to smallest
		return SortWithFallback(x, y, (a,b) => b.Defense.CompareTo(a.Defense), RarityAscSort);
	}

	private int WisdomSort(EquipmentStats x, EquipmentStats y)
	{
		//sort greatest to smallest
		return SortWithFallback(x, y, (a,b) => b.Wisdom.CompareTo(a.Wisdom), RarityAscSort);
	}
}
