using System.Text;
using Newtonsoft.Json;

/// <summary>
/// One actor's turn: its skill and the effects on its targets, grouped by hit (current version of
/// BattleScene.BattleAction).
/// </summary>
public class BattleAction
{
	/// <summary>
	/// Values of action; they are compared by name.
	/// </summary>
	public enum BattleActionType
	{
		atk,
		skill,
		disable,
	}

	[JsonProperty("actorTeam")]
	public string actorTeam;

	[JsonProperty("index")]
	public int selfDeckIndex;

	[JsonProperty("action")]
	public string action;

	[JsonProperty("skillId")]
	public int skillId;

	/// <summary>
	/// One of Const.BattleActionSkillType.
	/// </summary>
	[JsonProperty("skillType")]
	public string skillType;

	[JsonProperty("args")]
	public BattleActionEffect[][] effects;

	/// <summary>
	/// Only an active skill shows the skill cut-in; passive skills and the raid boss attack do not.
	/// </summary>
	public bool SkillNeedsCutin {
		get { return skillType == null || skillType == Const.BattleActionSkillType.ACTIVE; }
	}

	public override string ToString()
	{
		StringBuilder s = new StringBuilder("BattleAction(\n");
		foreach (var groupEffects in effects) {
			foreach (var effect in groupEffects) {
				s.Append(effect.ToString() + "\n");
			}
		}
		s.Append(")");
		return s.ToString();
	}
}
