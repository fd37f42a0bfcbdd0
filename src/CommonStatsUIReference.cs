using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Common stats ui reference.
/// Used to display UI texts for Character & Equipment stats
/// </summary>
public class CommonStatsUIReference : MonoBehaviour
{
	/// <summary>
	/// Cached values behind the properties below; each setter also writes its text.
	/// </summary>
	private int _hp, _atk, _def, _wis;
	#region inspector fields
	/// <summary>
	/// The container object.
	/// </summary>
	public GameObject container;
	/// <summary>
	/// hp format text.
	/// </summary>
	public UITextFormatter hpTxt;
	/// <summary>
	/// attack format text.
	/// </summary>
	public UITextFormatter atkTxt;
	/// <summary>
	/// defense format text.
	/// </summary>
	public UITextFormatter defTxt;
	/// <summary>
	/// wisdom format text. 
	/// </summary>
	public UITextFormatter wisTxt;
	/// <summary>
	/// Base Stat Color - default white as in the UI
	/// </summary>
	[SerializeField]
	private Color _baseStatColor = Color.white;
	/// <summary>
	/// Increased Stat Color
	/// </summary>
	[SerializeField]
	private Color _increasedStatColor = Color.green;
	/// <summary>
	/// Decreased Stat Color
	/// </summary>
	[SerializeField]
	private Color _decreasedStatColor = Color.red;
	#endregion

	#region public variables
	/// <summary>
	/// Gets or sets the hp.
	/// </summary>
	/// <value>The hp.</value>
	public int hp
	{
		get{return _hp;}
		set
		{
			_hp = value;
			hpTxt.SetValue(_hp);
		}
	}

	/// <summary>
	/// Gets or sets the atk.
	/// </summary>
	/// <value>The atk.</value>
	public int atk
	{
		get{return _atk;}
		set
		{
			_atk = value;
			atkTxt.SetValue(_atk);
		}
	}

	/// <summary>
	/// Gets or sets the def.
	/// </summary>
	/// <value>The def.</value>
	public int def
	{
		get{return _def;}
		set
		{
			_def = value;
			defTxt.SetValue(_def);
		}
	}

	/// <summary>
	/// Gets or sets the wis.
	/// </summary>
	/// <value>The wis.</value>
	public int wis
	{
		get{return _wis;}
		set
		{
			_wis = value;
			wisTxt.SetValue(_wis);
		}
	}
	#endregion

	/// <summary>
	/// Only set character stats, no equipment stats
	/// Stats are also colored to indiciate the effect of race on the value
	/// </summary>
	/// <param name="characterStats">Character stats.</param>
	/// <param name="raceBoostList">Race boosts</param>
	public void SetValues(CharacterStats characterStats, List<RaceMatchBonus> raceBoostList)
	{
		if(characterStats == null)
		{
			SetDefaultValues();
			return;
		}

		// Shown values include race boosts, while colours compare the raw stat with the base stat.
		hp   = CharacterHelper.GetStatWithRaceBoosts(characterStats.Hp,   characterStats.Race, raceBoostList);
		atk  = CharacterHelper.GetStatWithRaceBoosts(characterStats.Attack, characterStats.Race, raceBoostList);
		def  = CharacterHelper.GetStatWithRaceBoosts(characterStats.Defense, characterStats.Race, raceBoostList);
		wis  = CharacterHelper.GetStatWithRaceBoosts(characterStats.Wisdom, characterStats.Race, raceBoostList);
		SetStatsColor(characterStats);
	}

	/// <summary>
	/// Sets the color of the character stats
	/// Base   - Stats are same as base
	/// Green  - Stats are boosted
	/// Red    - Stat are lowered
	/// </summary>
	/// <param name="characterStats">Character stats.</param>
	private void SetStatsColor(CharacterStats characterStats)
	{
		// Colours reflect the stat against the base without equipment: higher is green, lower is
		// red, equal is base colour.
		BaseStats baseStats = characterStats.GetAllStatsWithoutEquipments();
		SetStatTextColor(hpTxt.text, baseStats.Hp, characterStats.Hp);
		SetStatTextColor(atkTxt.text, baseStats.Attack, characterStats.Attack);
		SetStatTextColor(defTxt.text, baseStats.Defense, characterStats.Defense);
		SetStatTextColor(wisTxt.text, baseStats.Wisdom, characterStats.Wisdom);
	}

	/// <summary>
	/// Sets the color of the stat text
	/// </summary>
	/// <param name="text">Text object to change color for</param>
	/// <param name="baseStatValue">Base Stat Value to check against</param>
	/// <param name="currentStatValue">Current Stat Value to set</param>
	private void SetStatTextColor(Text text, int baseStatValue, int currentStatValue)
	{
		if(currentStatValue > baseStatValue)
		{
			text.color = _increasedStatColor;
		}
		else if(currentStatValue < baseStatValue)
		{
			text.color = _decreasedStatColor;
		}
		else
		{
			text.color = _baseStatColor;
		}
	}

	/// <summary>
	/// Only set equipment stats, no character stats.
	/// </summary>
	/// <param name="equipmentStats">Equipment stats.</param>
	public void SetValues(EquipmentStats equipmentStats)
	{
		if(equipmentStats == null)
		{
			SetDefaultValues();
			return;
		}

		hp   = equipmentStats.Hp;
		atk  = equipmentStats.Attack;
		def  = equipmentStats.Defense;
		wis  = equipmentStats.Wisdom;
		// Equipment stats are always shown in the base colour.
		SetBaseColorStats();
	}

	private void SetBaseColorStats()
	{
		hpTxt.text.color = _baseStatColor;
		atkTxt.text.color = _baseStatColor;
		defTxt.text.color = _baseStatColor;
		wisTxt.text.color = _baseStatColor;
	}

	private void SetDefaultValues()
	{
		// Zeroes every stat and resets colours, used when no stats are given.
		int value = 0;
		wis = value;
		def = value;
		atk = value;
		hp  = value;
		SetBaseColorStats();
	}

	public void Show(bool value)
	{
		if (container != null)
			container.SetActive (value);
	}
}
