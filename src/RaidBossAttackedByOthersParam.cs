/// <summary>
/// Pairs the raid boss battle unit with the hp change event to show.
/// </summary>
public class RaidBossAttackedByOthersParam
{
	public RaidBossBattleUnit RbBattleUnit;
	public BattleEvent.BattleEventRaidBossAttackByOthers hpChange;
}
