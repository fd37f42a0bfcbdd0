/// <summary>
/// Raid boss state: alive (0), defeated (1) or expired (2).
/// </summary>
public enum RaidBossStatus
{
	ALIVE			= 0x0,
	DEFEATED		= 0x1,
	EXPIRED			= 0x2,
}
