/*
 * Lists the player's commanders as card objects for a selection grid, and subclasses supply the
 * click handler and the availability rules. GetItems rebuilds the character list from the Gamer
 * model on each call and sorts it with the matching SortModes entry. BuildCharacter then turns
 * each entry into a card and passes the handler's OnClick to it. Cards handed back through
 * RemoveItem are deactivated and kept on a stack, so later BuildCharacter calls reuse them before
 * instantiating new ones.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using BridaFen.SceneTransitionManager;
using BridaFen.Supernova.Client;
using UnityEngine;

public abstract partial class CharacterSelectionModel<T>: SelectionModel where T: CharacterSelectionHandler
{
	/// <summary>
	/// Read once when the model is constructed, so a model that lives across a stage change keeps
	/// the combat state it started with.
	/// </summary>
	public bool IsInCombat = ModelManager.Instance.Get<Gamer>().IsInStage;
	
	protected const int NumOfCharacterLines = 8;  // 8 actual lines
	protected const int NumOfCharacterLinesToBalance = 1; // 1 line to force offset collided of the selected chracter
	
	/// <summary>
	/// Holds inactive cards waiting for reuse: RemoveItem pushes onto it and BuildCharacter pops
	/// from it.
	/// </summary>
	protected Stack<GameObject> pool = new Stack<GameObject>();
	
	public CharacterSelectionModel(SelectionInfo selectionInfo)
	{
		Info = selectionInfo;
	}

	public CharacterSelectionModel()
	{
	}
	
	public override string Title { get { return "Select Commander"; } }
	public override string ItemText { 
		get {
			var x = ModelManager.Instance.Get<Gamer>().Characters.Count;
			var y = ThriftMasterData.KeyValue.GetValue("max_chars");
			// Shows owned against allowed; for example, 12 commanders with a master-data limit of
			// 50 gives "12/50".
			return x + "/" + y; 
		}
	}
	public override int ItemCount { get { return ModelManager.Instance.Get<Gamer>().Characters.Values.Count; } }
	public override int NumOfLines { get { return NumOfCharacterLines; } }
	public override int NumOfAdditionalLinesToBalance { get { return NumOfCharacterLinesToBalance; } }
	public abstract bool DisableInBattle { get; }
	public abstract bool ShowSquadLabel { get; }
	
	public virtual SelectionInfo Info { get; set; }
	public abstract T SelectionHandler { get; set; }
	
	public virtual bool IsCharacterAvailable(CharacterStats character)
	{
		return true;
	}
	
	public override IEnumerable<GameObject> GetItems(string sortMode)
	{
		foreach (CharacterStats c in GetCharacters(sortMode))
			yield return (BuildCharacter(c, sortMode));
	}
	
	public override IEnumerable<GameObject> GetItems(string sortMode, int index, int count)
	{
		// GetRange throws if index plus count runs past the end of the list, and the whole list is
		// rebuilt and sorted again for every page request.
		foreach (CharacterStats c in GetCharacters(sortMode).GetRange(index, count))
			yield return BuildCharacter(c, sortMode);
	}
	
	/// <summary>
	/// Reuses a pooled card if any; a click goes to the selection handler.
	/// </summary>
	protected virtual GameObject BuildCharacter(CharacterStats character, string sortMode)
	{
		GameObject cardObj;
		if (pool.Count > 0)
		{
			cardObj = pool.Pop();
			cardObj.SetActive(true);
		}
		else
		{
			cardObj = Instantiate(SceneController.characterPrefab) as GameObject;
		}
		cardObj.GetComponent<CommanderSelectionInitializer>().Initialize(character, IsCharacterAvailable(character), DisableInBattle, IsInCombat, ShowSquadLabel, false, sortMode, Info, SelectionHandler.OnClick);
		return cardObj;
	}

	public override void RemoveItem(GameObject go)
	{
		// The Contains check keeps a card from being pushed twice, which would let BuildCharacter
		// hand the same object out twice.
		if (!pool.Contains(go))
		{
			go.SetActive(false);
			go.SetActive(true);
			go.SetActive(false);
			pool.Push(go);
		}
	}

	protected virtual List<CharacterStats> GetCharacters(string mode)
	{
		var characters = new List<CharacterStats>();
		foreach (Gamer.Character character in ModelManager.Instance.Get<Gamer>().Characters.Values)
		{
			characters.Add(new CharacterStats(character));
		}
		
		// Sort names match without regard to case, so "hp" picks the "Hp" entry. An unknown mode
		// leaves the dictionary order and keeps the previous CurrentSortMode.
		foreach(CharacterStatsSortMode sortMode in SortModes)
		{
			if (String.Compare(sortMode.Name, mode, true) == 0)
			{
				CurrentSortMode = mode;
				sortMode.Sort(characters);
				break;
			}
		}
		
		return characters;
	}
	
	public List<CharacterStats> GetCurrentCharacterList()
	{
		return GetCharacters(CurrentSortMode);
	}

	public override IEnumerable<SortMode> SortModes
	{
		get
		{
			// Every comparer puts b before a, so each mode sorts in descending order: the most
			// recent acquisition, the highest stat or the highest level comes first.
			yield return new CharacterStatsSortMode("Newest", (a, b) => b.DateAquired.CompareTo(a.DateAquired));
			yield return new CharacterStatsSortMode("Strongest", (a, b) => StatSum(b).CompareTo(StatSum(a)));
			yield return new CharacterStatsSortMode("Rarity", (a, b) => b.Rarity.CompareTo(a.Rarity));
			yield return new CharacterStatsSortMode("Lv", (a, b) => b.Level.CompareTo(a.Level));
			yield return new CharacterStatsSortMode("Hp", (a, b) => b.Hp.CompareTo(a.Hp));
			yield return new CharacterStatsSortMode("ATK", (a, b) => b.Attack.CompareTo(a.Attack));
			yield return new CharacterStatsSortMode("DEF", (a, b) => b.Defense.CompareTo(a.Defense));
			yield return new CharacterStatsSortMode("WIS", (a, b) => b.Wisdom.CompareTo(a.Wisdom));
		}
	}

	protected int StatSum(CharacterStats stats)
	{
		// Used by "Strongest"; for example, Hp 100, Attack 40, Defense 30 and Wisdom 20 sum to
		// 190.
		return stats.Hp + stats.Attack + stats.Defense + stats.Wisdom;
	}

	protected class CharacterStatsSortMode : SortMode
	{
		public CharacterStatsSortMode(string name, Func<CharacterStats, CharacterStats, int> sort) : base(name)
		{
			// Ties fall back to name order, so characters with equal values keep one order from
			// call to call even though List.Sort makes no promise about the order of equal items.
			Sort = (List<CharacterStats> list) => list.Sort(
				(a, b) => 
				{
					int result = sort(a, b);
					if (result == 0)
					{
						// Make the ordering stable for ones with same conditions
						return a.Name.CompareTo(b.Name);
					}
					else
					{
						return result;
					}

				}
			);
		}
		
		public Action<List<CharacterStats>> Sort { get; private set; }
	}
}
