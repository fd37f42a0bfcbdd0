/*
 * Fills the commander stats panel. The attack, defense and wisdom labels show base values plus
 * bonuses summed from the character's cached buff effects, colored by the sign of the bonus. The
 * skill name and skill-stat icon are looked up from the character's data. Each UI field is
 * optional and skipped when unassigned.
 */
using ThriftMasterData;
using UnityEngine;
using UnityEngine.UI;
using BridaFen.MVP;
using System.Collections.Generic;

public class BattleCommanderStatsComponent : MonoBehaviour
{
	[SerializeField] private Text attackLabel;
	[SerializeField] private Text defenseLabel;
	[SerializeField] private Text wisdomLabel;
	[SerializeField] private Text skillNameLabel;
	[SerializeField] private Image skillModIcon;

	public void UpdateStats(BattleCharacter battleCharacter)
	{
		Dictionary<int, BuffEffectWrapper> buffEffecets = battleCharacter.GetCachedBuffEffects();
		float attackBonus = BuffEffectWrapper.GetStatsBonusValue(buffEffecets, Const.Stats.Attack);
		float defenseBonus = BuffEffectWrapper.GetStatsBonusValue(buffEffecets, Const.Stats.Defense);
		float wisdomBonus = BuffEffectWrapper.GetStatsBonusValue(buffEffecets, Const.Stats.Wisdom);
		
		if (attackLabel != null)
		{
			SetTextWithBoost(attackLabel, battleCharacter.attack, attackBonus);
		}
		if (defenseLabel != null)
		{
			SetTextWithBoost(defenseLabel, battleCharacter.defense, defenseBonus);
		}
		if (wisdomLabel != null)
		{
			SetTextWithBoost(wisdomLabel, battleCharacter.wisdom, wisdomBonus);
		}

		// The label is cleared first, so a character with no active skill, or with an id that
		// finds no skill, shows nothing.
		if (skillNameLabel != null)
		{
			skillNameLabel.text = string.Empty;
			int skillId = battleCharacter.Character.ActiveSkillId;
			if (skillId > 0)
			{
				ActiveSkill activeSkill = ActiveSkill.GetActiveSkill(skillId);
				if (activeSkill != null)
				{
					skillNameLabel.text = activeSkill.Name;
				}
			}
		}
		
		if (skillModIcon != null)
		{
			string modifierStat = battleCharacter.Character.SkillStat;
			// The sprite name is "icon_" plus the lowercased skill stat; when no sprite is found
			// the image is made fully transparent.
			string iconName = "icon_" + modifierStat.ToLower();
			
			Sprite icon = Singleton<SpriteManager>.Instance.GetSpriteByName(iconName);
			if (icon != null)
			{
				skillModIcon.sprite = icon;
				BBUtils.SetImageAlpha(skillModIcon, 1.0f);
			}
			else
			{
				BBUtils.SetImageAlpha(skillModIcon, 0.0f);
				skillModIcon.sprite = null;
			}
		}
	}

	private void SetTextWithBoost(Text label, float baseValue, float boost)
	{
		// The shown value is base plus bonus, floored and never below zero: base 100 with bonus
		// -12.5 shows 87 in the debuff color.
		int statsValue = Mathf.Max(0, Mathf.FloorToInt(boost + baseValue));
		label.text = statsValue.ToString();

		if (label != null)
		{
			if (boost > 0)
			{
				label.color = Const.StatsBuffColor;
			}
			else if (boost < 0)
			{
				label.color = Const.StatsDebuffColor;
			}
			else
			{
				label.color = Const.StatsNormalColor;
			}
		}
	}
}
