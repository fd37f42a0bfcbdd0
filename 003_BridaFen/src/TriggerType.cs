/// <summary>
/// Values of ActiveSkill.TriggerType: a quick strike fires when its gauge is at zero
/// (Const.ActiveSkillTriggerType.QuickStrike).
/// </summary>
public static class TriggerType
{
	public const int ZERO_GAUGE = (int)Const.ActiveSkillTriggerType.QuickStrike;
}
