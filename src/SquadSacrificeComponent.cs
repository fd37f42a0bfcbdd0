/*
 * Shows the four stat slots of a character only when awakening data exists for its awakening
 * level, and lights each slot whose unlock soul is positive. With null stats or no data, all four
 * slots are hidden.
 */
using UnityEngine;

public class SquadSacrificeComponent : MonoBehaviour
{
	[SerializeField] private SquadSacrificeSlot hpSlot;
	[SerializeField] private SquadSacrificeSlot attackSlot;
	[SerializeField] private SquadSacrificeSlot defenseSlot;
	[SerializeField] private SquadSacrificeSlot wisdomSlot;

	public void Init(CharacterStats stats)
	{
		ThriftMasterData.CharacterAwakening characterAwakeningData = null;
		if (stats != null)
		{
			characterAwakeningData = ThriftMasterData.CharacterAwakening.GetAwakening(stats.Character.Awakening);
		}

		bool min = null != characterAwakeningData;

		hpSlot.gameObject.SetActive(min);
		attackSlot.gameObject.SetActive(min);
		defenseSlot.gameObject.SetActive(min);
		wisdomSlot.gameObject.SetActive(min);

		if (min)
		{
			hpSlot.SetAwaken(stats.HpUnlockSoul > 0);
			attackSlot.SetAwaken(stats.AttackUnlockSoul > 0);
			defenseSlot.SetAwaken(stats.DefenseUnlockSoul > 0);
			wisdomSlot.SetAwaken(stats.WisdomUnlockSoul > 0);
		}
	}
}
