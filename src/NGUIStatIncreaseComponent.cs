/*
 * Shows how one stat grows on awakening. It displays the base value, then the base value plus the
 * character's awaken boost for that stat, and the awakening's increment as a percentage.
 */
using UnityEngine;
using ThriftMasterData;

public class NGUIStatIncreaseComponent : MonoBehaviour {
	
	public UISprite statIconBefore;
	public UISprite statIconAfter;
	public UILabel increasePercentageLabel;
	public UILabel statBeforeLabel;
	public UILabel statAfterLabel;
	
	
	public void Init(CharacterStats character, Const.Stats targetStats)
	{
		CharacterAwakening awakeningRequirements = character.Awakening;
		
		int statIncrease = 0;
		int baseStat = 0;
		
		BaseStats.SetStatIcon(statIconBefore, targetStats);
		BaseStats.SetStatIcon(statIconAfter, targetStats);
		
		// A stat outside these four cases leaves both values at 0.
		switch(targetStats)
		{
		case Const.Stats.Hp:
			statIncrease = character.AwakenHpBoost;
			baseStat = character.BaseHp;
			break;
		case Const.Stats.Attack:
			statIncrease = character.AwakenAttackBoost;
			baseStat = character.BaseAttack;
			break;
		case Const.Stats.Defense:
			statIncrease = character.AwakenDefenseBoost;
			baseStat = character.BaseDefense;
			break;
		case Const.Stats.Wisdom:
			statIncrease = character.AwakenWisdomBoost;
			baseStat = character.BaseWisdom;
			break;
		}
		
		float increasePercentage = awakeningRequirements.GetIncreament(targetStats);
		
		// The increment is a fraction, so 0.25 shows as "+ 25%".
		increasePercentageLabel.text = string.Format("+ {0}%", increasePercentage * 100);
		statBeforeLabel.text = baseStat.ToString();
		// A base of 1200 with a boost of 300 shows 1200 before and 1500 after.
		statAfterLabel.text = ( baseStat + statIncrease ).ToString();
	}
}
