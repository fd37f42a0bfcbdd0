using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One entry of the enemy squad list: a slot per commander and the squad's total HP, with the
/// boss mark on the boss squad.
/// </summary>
public class EnemySquadInitializer : MonoBehaviour
{
	public EnemySquadCommanderSlot[] commanderSlots;
	public Text totalHpLabel;
	public GameObject bossMark;

	public void Initialize(EnemySquad squad)
	{
		for (int i = 0; i < commanderSlots.Length; i++)
		{
			commanderSlots[i].Init(i < squad.commanders.Count ? squad.commanders[i] : null, squad.isRandom);
		}
		if (totalHpLabel != null)
		{
			// A random squad's HP is not known until it is drawn.
			totalHpLabel.text = squad.isRandom ? "?" : squad.totalHp.ToString();
		}
		if (bossMark != null)
		{
			bossMark.SetActive(squad.isBoss);
		}
	}
}
