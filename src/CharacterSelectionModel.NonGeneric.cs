/*
 * Supplies character cards for a selection list. It copies the gamer's characters into
 * CharacterStats, sorts them by the named mode, and builds or reuses one card GameObject per
 * character. Cards removed from the list go onto a stack and are reused before new ones are
 * instantiated. Subclasses decide the click action, availability and DisableInBattle flag passed
 * to each card's initializer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BridaFen.SceneTransitionManager;
using BridaFen.Supernova.Client;
using ThriftMasterData;
using UnityEngine;

public abstract class CharacterSelectionModel : SelectionModel
{
    protected const int NumOfCharacterLines = 8;

    protected bool ShowPvp;

    protected Stack<GameObject> pool = new Stack<GameObject>();

    /// <summary>
    /// Read once when the model is constructed, so later changes to combat state are not reflected
    /// in the cards it builds.
    /// </summary>
    public bool IsInCombat = ModelManager.Instance.Get<Gamer>().IsInCombat;

    #region implemented abstract members of SelectionModel

    public override string Title { get { return "Select Commander"; } }

    public override string ItemText
    {
        get {
            var count = ModelManager.Instance.Get<Gamer>().Characters.Count;
            // Shows the owned count over the configured limit, for example "42/100".
            var max = KeyValue.GetValue("max_chars");

            return count + "/" + max;
        }
    }

    public override int ItemCount {
        get {
            var count = 0;
            foreach (var character in ModelManager.Instance.Get<Gamer>().Characters.Values) {
                count++;
            }
            return count;
        }
    }

    public override int NumOfLines {
        get { return NumOfCharacterLines; }
    }

    public override int NumOfAdditionalLinesToBalance {
        get { return 1; }
    }

    public abstract bool DisableInBattle { get; }

    public abstract Action<CharacterStats> OnClick { get; } 

    #endregion

    public  virtual bool IsCharacterAvailable(CharacterStats character)
    {
        return true;
    }

    public override IEnumerable<GameObject> GetItems(string sortMode)
    {
        foreach (var character in GetCharacters(sortMode))
        {
            yield return BuildCharacter(character, sortMode);
        }
    }

    public override IEnumerable<GameObject> GetItems(string sortMode, int index, int count)
    {
        // GetRange throws when index plus count runs past the sorted list, so callers must stay
        // within ItemCount.
        foreach (var character in GetCharacters(sortMode).GetRange(index, count))
        {
            yield return BuildCharacter(character, sortMode);
        }
    }

    protected virtual GameObject BuildCharacter(CharacterStats character, string sortMode)
    {
        GameObject cardObj = null;
		// Pooled cards are reactivated and then go through the same Initialize call as new ones.
		if (pool.Count > 0)
		{
			cardObj = pool.Pop();
			cardObj.SetActive(true);
		}
		else
		{
			cardObj = Instantiate(SceneController.characterPrefab) as GameObject;
		}
        var init = cardObj.GetComponent<CommanderSelectionInitializer>();
        init.Initialize(character, OnClick, IsCharacterAvailable(character), DisableInBattle, IsInCombat, ShowPvp, sortMode);

        return cardObj;
    }

    public override void RemoveItem(GameObject go)
    {
        // The Contains check keeps a card from being pushed twice, which would hand the same
        // object out for two characters.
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
        foreach (var gamerCharacter in ModelManager.Instance.Get<Gamer>().Characters.Values) {
            characters.Add(new CharacterStats(gamerCharacter));
        }

        // Names match ignoring case, and only the first match sorts. An unknown mode leaves the
        // list in the dictionary's enumeration order.
        foreach (var sortMode in SortModes)
        {
            if (string.Compare(sortMode.Name, mode, true) == 0)
            {
				((CharacterStatsSortMode)sortMode).Sort(characters);
        
                break;
            }
        }

        return characters;
    }

	public override IEnumerable<SortMode> SortModes
	{
		get
		{
			// Every comparison puts b before a, so each mode sorts descending: newest, largest or
			// rarest first.
			yield return new CharacterStatsSortMode("Newest", list => list.Sort((a, b) => b.DateAquired.CompareTo(a.DateAquired)));
			yield return new CharacterStatsSortMode("Strongest", list => list.Sort((a, b) => StatSum(b).CompareTo(StatSum(a))));
			yield return new CharacterStatsSortMode("Rarity", list => list.Sort((a, b) => b.Rarity.CompareTo(a.Rarity)));
			yield return new CharacterStatsSortMode("Lv", list => list.Sort((a, b) => b.Level.CompareTo(a.Level)));
			yield return new CharacterStatsSortMode("Hp", list => list.Sort((a, b) => b.Hp.CompareTo(a.Hp)));
			yield return new CharacterStatsSortMode("ATK", list => list.Sort((a, b) => b.Attack.CompareTo(a.Attack)));
			yield return new CharacterStatsSortMode("DEF", list => list.Sort((a, b) => b.Defense.CompareTo(a.Defense)));
			yield return new CharacterStatsSortMode("WIS", list => list.Sort((a, b) => b.Wisdom.CompareTo(a.Wisdom)));
		}
	}
	
	/// <summary>
	/// Used by "Strongest". For example, Hp 100, Attack 50, Defense 40 and Wisdom 10 sum to 200.
	/// </summary>
	protected int StatSum(CharacterStats stats)
	{
		return stats.Hp + stats.Attack + stats.Defense + stats.Wisdom;
	}

	/// <summary>
	/// Pairs a display name with the in-place sort that GetCharacters applies.
	/// </summary>
	public class CharacterStatsSortMode : SortMode
	{
		public CharacterStatsSortMode(string name, Action<List<CharacterStats>> sort) : base(name)
		{
			this.Sort = sort;
	    }

	    public Action<List<CharacterStats>> Sort { get; private set; }
	}
}
