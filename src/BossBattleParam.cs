/// <summary>
/// Cut-in parameters for the start of a boss battle: the player's leader and the boss.
/// </summary>
public class BossBattleParam
{
	public int PlayerCharId { get; private set; }
	public int BossCharId { get; private set; }

	public BossBattleParam(int playerCharId, int bossCharId)
	{
		PlayerCharId = playerCharId;
		BossCharId = bossCharId;
	}
}
