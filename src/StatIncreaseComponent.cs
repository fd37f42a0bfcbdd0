/*
 * Shows one stat before and after an increase, together with the percentage. InitForSoulSacrifice
 * projects the gain a soul's rarity would give. Init shows the character's current awakening
 * boost. Both fill the same labels through SetUI.
 */
using UnityEngine;
using UnityEngine.UI;
using ThriftMasterData;

public class StatIncreaseComponent : MonoBehaviour {
	[SerializeField] private Image statIconBefore;
	[SerializeField] private Image statIconAfter;
	[SerializeField] private Text increasePercentageLabel;
	[SerializeField] private Text statBeforeLabel;
	[SerializeField] private Text statAfterLabel;

	public void InitForSoulSacrifice(SoulStats soul, IGamerCharacterStats character, Const.Stats targetStats) {
		int baseStatValue = 0;
		double increasePercentage = 0;
		CharacterAwakening characterAwakening = character.Awakening;

		switch(targetStats) {
			case Const.Stats.Hp:
				baseStatValue = character.BaseHp;
				increasePercentage = characterAwakening.GetHpIncrementForRarity(soul.Rarity);
				break;
			case Const.Stats.Attack:
				baseStatValue = character.BaseAttack;
				increasePercentage = characterAwakening.GetAttackIncrementForRarity(soul.Rarity);
				break;
			case Const.Stats.Defense:
				baseStatValue = character.BaseDefense;
				increasePercentage = characterAwakening.GetDefenseIncrementForRarity(soul.Rarity);
				break;
			case Const.Stats.Wisdom:
				baseStatValue = character.BaseWisdom;
				increasePercentage = characterAwakening.GetWisdomIncrementForRarity(soul.Rarity);
				break;
		}

		// The gain is the base value times the rarity percentage, truncated, so a base of 1000 at
		// 0.055 gives 55 and shows 1000 → 1055.
		SetUI(targetStats, (float)increasePercentage, baseStatValue, (int)(baseStatValue * increasePercentage));
	}

	/// <summary>
	/// Uses the character's precomputed awakening boost and increment instead of computing them. A
	/// stat outside the four cases leaves every value at zero.
	/// </summary>
	public void Init(IGamerCharacterStats character, Const.Stats targetStats) {
		int baseValue = 0;
		int awakenValue = 0;
		float increasePercentage = 0;

		switch(targetStats) {
			case Const.Stats.Hp:
				awakenValue = character.AwakenHpBoost;
				baseValue = character.BaseHp;
				increasePercentage = character.AwakenHpIncrement;
				break;
			case Const.Stats.Attack:
				awakenValue = character.AwakenAttackBoost;
				baseValue = character.BaseAttack;
				increasePercentage = character.AwakenAttackIncrement;
				break;
			case Const.Stats.Defense:
				awakenValue = character.AwakenDefenseBoost;
				baseValue = character.BaseDefense;
				increasePercentage = character.AwakenDefenseIncrement;
				break;
			case Const.Stats.Wisdom:
				awakenValue = character.AwakenWisdomBoost;
				baseValue = character.BaseWisdom;
				increasePercentage = character.AwakenWisdomIncrement;
				break;
		}

		SetUI(targetStats, increasePercentage, baseValue, awakenValue);
	}

	private void SetUI(Const.Stats targetStats, float increasePercentage, int statsBefore, int increment) {
		CharacterStatsBase.SetStatIcon(statIconBefore, targetStats);
		CharacterStatsBase.SetStatIcon(statIconAfter, targetStats);

		// The percentage shows at most one decimal, so 0.125 shows as "+ 12.5%" and 0.1 shows as
		// "+ 10%".
		this.increasePercentageLabel.text = string.Format("+ {0:0.#}%", increasePercentage * 100);
		this.statBeforeLabel.text = statsBefore.ToString();
		this.statAfterLabel.text = (statsBefore + increment).ToString();
	}
}
