using System.Collections.Generic;

/// <summary>
/// One enemy squad of a stage or guild stage, as the enemy list shows it: its commanders (null
/// for an empty slot), their total HP and whether it is the boss squad. A random squad stands for
/// a squad drawn from several spawns, so only the kinds of its commanders are known.
/// </summary>
public class EnemySquad
{
	public List<IGamerCharacterStats> commanders;
	public int totalHp;
	public bool isBoss;
	public bool isRandom;

	public EnemySquad(int totalHp, bool isBoss, IEnumerable<IGamerCharacterStats> commanders)
	{
		this.totalHp = totalHp;
		this.isBoss = isBoss;
		this.commanders = new List<IGamerCharacterStats>(commanders);
	}

	public EnemySquad(IEnumerable<IGamerCharacterStats> commanders, bool isRandom)
	{
		this.commanders = new List<IGamerCharacterStats>(commanders);
		this.isRandom = isRandom;
	}
}
