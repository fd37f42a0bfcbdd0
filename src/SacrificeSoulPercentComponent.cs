/*
 * Shows the stat icon and the percentage range that awakening can add to one stat, from the
 * character's minimum and maximum increments.
 */
using UnityEngine;
using UnityEngine.UI;
using ThriftMasterData;

public class SacrificeSoulPercentComponent : MonoBehaviour {
	[SerializeField] private Image statIcon;
	[SerializeField] private Text percentLabel;

	public void Init(IGamerCharacterStats character, Const.Stats targetStats) {
		double minAmount = 0;
		double maxAmount = 0;
		CharacterAwakening awakeningInfo = character.Awakening;

		CharacterStatsBase.SetStatIcon(statIcon, targetStats);

		// Without awakening data only the icon is set and the label keeps its previous text.
		if(awakeningInfo != null) {
			switch(targetStats) {
				case Const.Stats.Hp:
					minAmount = awakeningInfo.HpIncrement;
					maxAmount = awakeningInfo.MaxHpIncrement;
					break;
				case Const.Stats.Attack:
					minAmount = awakeningInfo.AttackIncrement;
					maxAmount = awakeningInfo.MaxAttackIncrement;
					break;
				case Const.Stats.Defense:
					minAmount = awakeningInfo.DefenseIncrement;
					maxAmount = awakeningInfo.MaxDefenceIncrement;
					break;
				case Const.Stats.Wisdom:
					minAmount = awakeningInfo.WisdomIncrement;
					maxAmount = awakeningInfo.MaxWisdomIncrement;
					break;
			}

			// Fractions are turned into whole percents by truncation, so 0.055 and 0.2 show as
			// "+5% - 20%". A stat outside the four cases shows "+0% - 0%".
			percentLabel.text = string.Format(BBLocalization.Get("ui_soul_sacrifice_inc_range", "+{0}% - {1}%"), (int)(minAmount * 100), (int)(maxAmount * 100));
		}
	}
}
