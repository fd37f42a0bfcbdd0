/// <summary>Battle constants: the skill trigger kinds (ActiveSkill.TriggerType as the server sends it).</summary>
public static partial class Const
{
	public enum ActiveSkillTriggerType
	{
		Normal = 0,
		QuickStrike = 1,
		Merge = 2,
	};

	public enum TriggerType
	{
		Normal = ActiveSkillTriggerType.Normal,
		QuickStrike = ActiveSkillTriggerType.QuickStrike,
		Merge = ActiveSkillTriggerType.Merge,
	};

	public enum BattleSkillTriggerType
	{
		BATTLE_SKILL_TYPE_NORMAL = ActiveSkillTriggerType.Normal,
		BATTLE_SKILL_TYPE_QUICK_STRIKE = ActiveSkillTriggerType.QuickStrike,
		BATTLE_SKILL_TYPE_MERGE = ActiveSkillTriggerType.Merge,
	};
}

/// <summary>ActiveSkill.TriggerType values as plain ints, as the squad rules compare them.</summary>
public static class TriggerType
{
	public const int ZERO_GAUGE = (int)Const.ActiveSkillTriggerType.QuickStrike;
}
