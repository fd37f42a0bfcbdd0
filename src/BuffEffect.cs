/*
 * Represents one buff as an effect kind, a magnitude and a stackable flag, and parses the kind
 * from a lowercase text key through a static table that maps each kind to its key. StackEffects
 * folds a list of buffs into one total per kind. GetStatsBoost then reads the attack, defense or
 * wisdom total from that folded map, so callers stack the buffs first and query the result
 * afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuffEffect
{
	public enum EffectType
	{
		None,
		Attack,
		Defense,
		Wisdom,
		Skill,
		
		Blunt,
		Slash,
		Pierce,
		
		Cooldown,
		SilenceAbility,
		SilenceSkill,
		
		BattlePoison,
		BattleRegen,
		
		AttackChance,
		CaptureChance,
		DropChance,
		
		HP,
		
		ImmunityToxin,
		ImmunityVirus,
		ImmunityRust,
		
		Stun,
		Lure,

		StagePoison,
		StageRegen
	}
	
	/// <summary>
	/// Lookup between kinds and text keys. None has no entry, so GetEffectName(None) throws
	/// KeyNotFoundException, while names map back to kinds by a linear scan.
	/// </summary>
	private static Dictionary<EffectType, string> effectMap = new Dictionary<EffectType, string>()
	{
		{EffectType.Attack, "atk"},
		{EffectType.Defense, "def"},
		{EffectType.Wisdom, "wis"},
		{EffectType.Skill, "skill"},
		
		{EffectType.Blunt, "blunt"},
		{EffectType.Slash, "slash"},
		{EffectType.Pierce, "pierce"},
		
		{EffectType.Cooldown, "cooldown"},
		{EffectType.SilenceAbility, "silence_ability"},
		{EffectType.SilenceSkill, "silence_skill"},
		
		{EffectType.BattlePoison, "battle_poison"},
		{EffectType.BattleRegen, "battle_regen"},

		{EffectType.AttackChance, "attack_chance"},
		{EffectType.CaptureChance, "capture_chance"},
		{EffectType.DropChance, "drop_chance"},
		
		{EffectType.HP, "hp"},

		{EffectType.ImmunityToxin, "immunity_toxin"},
		{EffectType.ImmunityVirus, "immunity_virus"},
		{EffectType.ImmunityRust, "immunity_rust"},
		
		{EffectType.Stun, "stun"},
		{EffectType.Lure, "lure"},

		{EffectType.StagePoison, "stage_poison"},
		{EffectType.StageRegen, "stage_regen"}
	};
	
	
	public EffectType Type {get; private set;}
	public float Magnitude {get; private set;}
	public bool Stackable {get; private set;}
	
	public BuffEffect(string name, float magnitude, bool stackable)
	{
		// An unknown or misspelled name yields EffectType.None rather than an error.
		Type = GetEffectType(name);
		Magnitude = magnitude;
		Stackable = stackable;
	}
	
	public static string GetEffectName(EffectType type)
	{
		return effectMap[type];
	}
	
	public static EffectType GetEffectType(string name)
	{
		foreach (KeyValuePair<EffectType, string> item in effectMap)
		{
			// The string comparison is case-sensitive, so "ATK" falls through and returns None.
			if (item.Value == name)
				return item.Key;
		}
		return EffectType.None;
	}


	/// <summary>
	/// Sums magnitudes per kind without consulting Stackable. For example, atk 5 and atk 3 give
	/// {Attack: 8}, and an empty list returns an empty map.
	/// </summary>
	public static Dictionary<EffectType, float> StackEffects(List<BuffEffect> rawList)
	{
		Dictionary<EffectType, float> effectsMap = new Dictionary<EffectType, float>();

		foreach(var effect in rawList)
		{
			if (effectsMap.ContainsKey(effect.Type))
			{
				effectsMap[effect.Type] += effect.Magnitude;
			}
			else
			{
				effectsMap[effect.Type] = effect.Magnitude;
			}
		}
		return effectsMap;
	}


	/// <summary>
	/// Only the Attack, Defense and Wisdom stats map to a buff kind. Any other stat, or a kind
	/// absent from the map, returns 0.
	/// </summary>
	public static float GetStatsBoost(Dictionary<EffectType, float> allEffects, Const.Stats stats)
	{
		EffectType effectType = EffectType.None;
		
		switch(stats)
		{
		case Const.Stats.Attack: effectType = EffectType.Attack; break;
		case Const.Stats.Defense: effectType = EffectType.Defense; break;
		case Const.Stats.Wisdom: effectType = EffectType.Wisdom; break;
		}
		
		if (effectType == EffectType.None)
			return 0;

		foreach (var item in allEffects)
		{
			if (item.Key == effectType)
			{
				return item.Value;
			}
		}
		return 0;
	}
}
