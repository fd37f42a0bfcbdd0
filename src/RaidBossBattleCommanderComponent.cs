/*
 * Shows HP with group separators, e.g. 1234567 as "1,234,567".
 */
using UnityEngine;
using ThriftMasterData;

public class RaidBossBattleCommanderComponent : BattleCommanderComponent {

	protected override void ShowHpValue(int displayHp) {
		hpText.text = string.Format("{0}", displayHp.ToString("#,0"));
	}
}
