/*
 * Debug roster that lists every character in master data rather than owned ones. ItemCount and
 * ItemText read the master character table, and SortModes yields named comparers. GetCharacters
 * builds a stats entry for each master character, then applies the sort whose name matches the
 * requested mode. Leaving the scene destroys every pooled object.
 */
using UnityEngine;
using System.Collections.Generic;
using BridaFen.SceneTransitionManager;
using System;

public class DebugRosterModel : RosterModel
{
	public override string Title
	{
		get { return "Debug Full Roster"; }
	}

	/// <summary>
	/// Shows the same count twice, so 120 master characters gives "120/120".
	/// </summary>
	public override string ItemText { get { return string.Format("{0}/{1}", ItemCount, ItemCount); } }

	public override int ItemCount
	{
		get { return BridaFen.Supernova.Client.ModelManager.Instance.Get<ThriftMasterData.MasterData>().Character.Values.Count; }
	}

	public override IEnumerable<SelectionModel.SortMode> SortModes
	{
		get
		{
			// Name sorts ascending, while every other mode below compares b to a, so it sorts
			// descending, with the highest or newest first.
			yield return new CharacterSelectionModel.CharacterStatsSortMode("Name", list =>
					list.Sort((a, b) => a.Name.CompareTo(b.Name))
				);
			yield return new CharacterSelectionModel.CharacterStatsSortMode("Newest", list =>
					list.Sort((a, b) => b.DateAquired.CompareTo(a.DateAquired))
				);
			yield return new CharacterSelectionModel.CharacterStatsSortMode("Strongest", list =>
					list.Sort((a, b) => StatSum(b).CompareTo(StatSum(a)))
				);
			yield return new CharacterSelectionModel.CharacterStatsSortMode("Rarity", list =>
					list.Sort((a, b) => b.Rarity.CompareTo(a.Rarity))
				);
			yield return new CharacterSelectionModel.CharacterStatsSortMode("Lv", list =>
					list.Sort((a, b) => b.Level.CompareTo(a.Level))
				);
			yield return new CharacterSelectionModel.CharacterStatsSortMode("Hp", list =>
					list.Sort((a, b) => b.Hp.CompareTo(a.Hp))
				);
			yield return new CharacterSelectionModel.CharacterStatsSortMode("ATK", list =>
					list.Sort((a, b) => b.Attack.CompareTo(a.Attack))
				);
			yield return new CharacterSelectionModel.CharacterStatsSortMode("DEF", list =>
					list.Sort((a, b) => b.Defense.CompareTo(a.Defense))
				);
			yield return new CharacterSelectionModel.CharacterStatsSortMode("WIS", list =>
					list.Sort((a, b) => b.Wisdom.CompareTo(a.Wisdom))
				);
		}
	}

	protected override List<CharacterStats> GetCharacters(string mode)
	{
		var characters = new List<CharacterStats>();

		foreach (ThriftMasterData.Character character in BridaFen.Supernova.Client.ModelManager.Instance.Get<ThriftMasterData.MasterData>().Character.Values)
		{
			// Each entry is built from the master id alone, with 0 as the second argument.
			CharacterStats stats = new CharacterStats(character.Id, 0);
			characters.Add(stats);
		}

		foreach (var sort in SortModes)
		{
			// The match ignores case, so "lv" selects the Lv mode; if no name matches, the list
			// keeps the order Character.Values gave.
			if (string.Compare(sort.Name, mode, true) == 0)
			{
				((CharacterSelectionModel.CharacterStatsSortMode)sort).Sort(characters);
				// Stops at the first match, which also ends the iterator, so later sort modes are
				// never created.
				break;
			}
		}
			
		return characters;
	}

	public override void OnPrepareTransitionOut()
	{
		ClearPool();
	}

	public void ClearPool()
	{
		// Pops until the pool is empty, destroying each pooled object.
		while (pool.Count > 0)
			GameObject.Destroy(pool.Pop());
	}
}
