/*
 * Puts battle and stage buff effects into one shape. StackEffects then merges them by Id, and the
 * static queries sum the merged values for a stat key or test whether a key is present.
 */
#region

using System.Collections.Generic;
using ThriftMasterData;

#endregion


public class BuffEffectWrapper
{
	#region Constructors

	/// <summary>
	/// BuffedValue is set only here. Stage effects keep 0, so they add nothing to
	/// GetStatsBonusValue.
	/// </summary>
	public BuffEffectWrapper(BattleBuffEffect effect, float magnitude, float buffedValue)
	{
		Id = effect.Id;
		Key = effect.Key;
		Magnitude = magnitude;
		Stackable = effect.Stackable;
		IconName = effect.IconName;
		IconColorType = effect.IconColorType;
		BuffedValue = buffedValue;
	}

	public BuffEffectWrapper(StageBuffEffect effect, float magnitude)
	{
		Id = effect.Id;
		Key = effect.Key;
		Magnitude = magnitude;
		Stackable = effect.Stackable;
		IconName = string.Empty;
		IconColorType = 0;
	}

	#endregion

	#region Properties

	public int Id { get; private set; }
	public float Magnitude { get; private set; }
	public bool Stackable { get; private set; }
	public string Key { get; private set; }
	public string IconName { get; private set; }
	public int IconColorType { get; private set; }
	public float BuffedValue { get; private set; }

	#endregion

	#region Methods -- Public

	/// <summary>
	/// Example: two stackable entries with Id 7 and magnitudes 0.1 and 0.2 merge into one entry
	/// with 0.3. If the second entry is not stackable, it replaces the first. A null list throws in
	/// the foreach.
	/// </summary>
	public static Dictionary<int, BuffEffectWrapper> StackEffects(List<BuffEffectWrapper> rawList)
	{
		var list = new Dictionary<int, BuffEffectWrapper>();

		foreach (BuffEffectWrapper buff in rawList)
		{
			if (list.ContainsKey(buff.Id) && buff.Stackable)
			{
				// This adds into the first wrapper stored under that Id, so that object from
				// rawList is itself changed.
				list[buff.Id].StackEffect(buff);
			}
			else
			{
				list[buff.Id] = buff;
			}
		}

		return list;
	}

	public static float GetStatsBoost(Dictionary<int, BuffEffectWrapper> allEffects, Const.Stats stats)
	{
		string statsString = StatsToEffectKey(stats);

		float val = 0;

		// All four Stats values map to a key. Only an unnamed enum value gives an empty key and a
		// result of 0.
		if (!string.IsNullOrEmpty(statsString))
		{
			foreach (BuffEffectWrapper buff in allEffects.Values)
			{
				if (buff.Key == statsString)
				{
					val += buff.Magnitude;
				}
			}
		}

		return val;
	}

	public static float GetStatsBonusValue(Dictionary<int, BuffEffectWrapper> allEffects, Const.Stats stats)
	{
		string statsString = StatsToEffectKey(stats);

		float val = 0;

		if (!string.IsNullOrEmpty(statsString))
		{
			foreach (BuffEffectWrapper buff in allEffects.Values)
			{
				if (buff.Key == statsString)
				{
					val += buff.BuffedValue;
				}
			}
		}

		return val;
	}

	/// <summary>
	/// Uses exact, case-sensitive == on the keys.
	/// </summary>
	public static bool HasBuffEffect(Dictionary<int, BuffEffectWrapper> allEffects, string buffEffectKey)
	{
		foreach (BuffEffectWrapper buff in allEffects.Values)
		{
			if (buff.Key == buffEffectKey)
			{
				return true;
			}
		}

		return false;
	}


	#endregion

	#region Methods -- Helpers

	private static string StatsToEffectKey(Const.Stats stats)
	{
		string statsString = string.Empty;

		switch (stats)
		{
			case Const.Stats.Attack:
				statsString = "atk";
				break;
			case Const.Stats.Defense:
				statsString = "def";
				break;
			case Const.Stats.Wisdom:
				statsString = "wis";
				break;
			case Const.Stats.Hp:
				statsString = "hp";
				break;
		}

		return statsString;
	}

	/// <summary>
	/// Adds both Magnitude and BuffedValue, so the two totals grow together.
	/// </summary>
	private void StackEffect(BuffEffectWrapper effect)
	{
		Magnitude += effect.Magnitude;
		BuffedValue += effect.BuffedValue;
	}

	#endregion
}
