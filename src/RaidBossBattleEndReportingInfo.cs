using UnityEngine;
using ThriftMasterData;

/// <summary>
/// Per-battle raid boss reporting data. Squad lists stay parallel: AdvanceSquad appends one zero to
/// each, so both always have the same count.
/// </summary>
public class RaidBossBattleEndReportingInfo {
	public int MainSkillActivations;
	public int TurnsLeftForCurrentBattle;
	public string LastBattleEndCondition;
	public System.Collections.Generic.List<int> SquadsDamage;
	public System.Collections.Generic.List<int> squadsSkillDamage;
	public ulong StartTimeSeconds;
	public ulong EndTimeSeconds;

	/// <summary>
	/// Starts at -1 so AddSquadDamage throws until AdvanceSquad has been called once.
	/// </summary>
	private int currentSquadIndex = -1;	// Will become 0 on first advance.

	/// <summary>
	/// Unsigned subtraction: if EndTimeSeconds is below StartTimeSeconds this wraps to a huge value
	/// instead of going negative.
	/// </summary>
	public ulong ElapsedTimeSeconds { get {return EndTimeSeconds - StartTimeSeconds;} }
	public string LastBattleEndConditionFormated {
		get {
			switch (LastBattleEndCondition) {
			case "defeated_by_other_player": // Raid Boss killed by another player
			case "defeated_by_us": // Raid Boss killed by us
				return "rbDefeat";

			case "expired": // There is a limit on the amount of time you have to kill the RB
				return "rbEscaped";

			case "escaped": 
				return "rbEscaped";

			case "complete": // Battle was completed: We died; time ran out; etc.
				return "playerDefeat";

			case "out_of_turns": // No turns left for this battle
				return "turnsUp";

			case "forfeit": // You hit forfeit
				return "rbForfeit";
			}
			// Any unlisted reason, including null, is passed through with this prefix rather than
			// mapped.
			return string.Format("Not Handled: {0}",LastBattleEndCondition);
		}
	}
	public string SquadsDamageFormated {
		get {
			if (SquadsDamage == null || SquadsDamage.Count == 0) {
				return string.Empty;
			}
			var squadDamageFormated = new System.Text.StringBuilder();
			for (int i = 0, end = SquadsDamage.Count; i < end; ++i) {
				squadDamageFormated.AppendFormat("{0},", SquadsDamage[i]);
			}
			// Joins values with commas, e.g. [120, 0, 45] gives "120,0,45"; the trailing comma is
			// trimmed.
			return squadDamageFormated.ToString().TrimEnd(',');
		}
	}
	public string SquadsSkillDamageFormated {
		get {
			if (squadsSkillDamage == null || squadsSkillDamage.Count == 0) {
				return string.Empty;
			}
			var squadDamageFormated = new System.Text.StringBuilder();
			for (int i = 0, end = squadsSkillDamage.Count; i < end; ++i) {
				squadDamageFormated.AppendFormat("{0},", squadsSkillDamage[i]);
			}
			return squadDamageFormated.ToString().TrimEnd(',');
		}
	}

	public void AdvanceSquad()
	{
		currentSquadIndex++;
		if (SquadsDamage == null) {
			SquadsDamage = new System.Collections.Generic.List<int>();
		}
		if (squadsSkillDamage == null) {
			squadsSkillDamage = new System.Collections.Generic.List<int>();
		}

		SquadsDamage.Add(0);
		squadsSkillDamage.Add(0);
	}

	public void AddSquadDamage(int damage) {
		// Throws if AdvanceSquad has not been called for this battle.
		SquadsDamage[currentSquadIndex] += damage;
	}

	public void AddSquadSkillDamage(int damage)
	{
		// Skill damage counts toward both the total squad damage and the skill-only figure.
		AddSquadDamage(damage);
		squadsSkillDamage[currentSquadIndex] += damage;

	}

}
