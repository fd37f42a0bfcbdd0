/*
 * Writes a character's stats into whichever labels and icons are assigned, skipping any null
 * reference. Name, level, ascension, experience, race and affinity come straight from the stats.
 * The four combat stats are scaled by optional fractional boosts and colored by the boost's sign.
 * Skill names and a skill-stat icon come from master data lookups.
 */
using UnityEngine;

public class StatsInitializer : MonoBehaviour
{
	public UILabel level;
	public UILabel name;
	public UILabel ascension;
	public UILabel experience;
	public UILabel hitpoints;
	public UILabel attack;
	public UILabel wisdom;
	public UILabel defense;
	public UILabel raceLabel;
	public UISprite raceIcon;
	public UISprite affinityIcon;
	public UILabel leaderSkillLabel;
	public UILabel skillLabel;
	public UISprite skillModIcon;
	
	public void Initialize(CharacterStats stats, float hpBoost = 0.0f, float attackBoost = 0.0f, float defenseBoost = 0.0f, float wisdomBoost = 0.0f)
	{
		if (name != null)
		{
			name.text = stats.Name;
		}

		if (level != null)
		{
			level.text = stats.Level + "/" + stats.LevelMax;
		}

		if (ascension != null)
		{
			ascension.text = stats.Ascension + "/" + stats.Character.MaxAsc;
		}
		
		if (experience != null)
		{
			experience.text = BuildXpString(stats);
		}

		if (raceIcon != null)
		{
			stats.SetRace(raceIcon);
		}

		if (affinityIcon != null)
		{
			stats.SetAffinity(affinityIcon);
		}

		if (raceLabel != null)
		{
			raceLabel.text = Const.GetRaceString(stats.Race);
		}

		SetLabelWithBoost(hitpoints, stats.Hp, hpBoost);
		SetLabelWithBoost(attack, stats.Attack, attackBoost);
		SetLabelWithBoost(wisdom, stats.Wisdom, wisdomBoost);
		SetLabelWithBoost(defense, stats.Defense, defenseBoost);
		
		SetSkills(stats); 
	}

	private void SetLabelWithBoost(UILabel label, int baseValue, float boost)
	{
		// The boost is a fraction added to 1, and the product is then truncated. For example, a
		// boost of 0.5 turns 200 into 300 and 101 into 151.
		int boostedValue = (int)((float)baseValue * (1.0f + boost));

		if (label != null)
		{
			label.text = boostedValue.ToString("F00");

			// With a zero boost the label color is left unchanged.
			if (boost > 0.0f)
			{
				label.color = Const.StatsBuffColor;
			}
			else if (boost < 0.0f)
			{
				label.color = Const.StatsDebuffColor;
			}
		}
	}

	private void SetSkills(CharacterStats stats)
	{
		int activeSkillId = stats.Character.ActiveSkillId;
		int leaderSkillId = stats.Character.LeaderSkillId;
		// The sprite name stays empty unless an active skill is found and its stat is Attack or
		// Wisdom, and in that case the icon is cleared.
		string spriteName = string.Empty;
		
		if (activeSkillId > 0 && skillLabel != null)
		{
			var activeSkill = ThriftMasterData.ActiveSkill.GetActiveSkill(activeSkillId);
			if(activeSkill != null)
			{
				skillLabel.text = activeSkill.Name;

				if (stats.Character.SkillStat == "Attack")
				{
					spriteName = "icn_atk";
				}
				else if (stats.Character.SkillStat == "Wisdom")
				{
					spriteName = "icn_wis";
				}
			}
		}

		if (leaderSkillId > 0 && leaderSkillLabel != null)
		{
			var leaderSkill = ThriftMasterData.LeaderSkill.GetLeaderSkill(leaderSkillId);
			if(leaderSkill != null)
			{
				leaderSkillLabel.text = leaderSkill.Name;
			}
		}

		if (skillModIcon != null)
		{
			skillModIcon.spriteName = spriteName;
		}
	}

	private string BuildXpString(CharacterStats stats)
	{
		// At max level this returns MAX. Otherwise it returns progress within the current level as
		// gained/needed; for example, a level starting at 1000 xp with the next at 1500 and xp
		// 1200 gives 200/500.
		if (stats.Level == stats.LevelMax)
		{
			return "MAX";
		}
		else
		{
			// The level boundaries come from the level implied by Xp, not from stats.Level.
			long xpForCurrentLevel = stats.GetXpForLevel(stats.GetLevelFromXp(stats.Xp));
			long xpToLevelUp = stats.GetXpForLevel(stats.GetLevelFromXp(stats.Xp) + 1);
			
			return (stats.Xp - xpForCurrentLevel) + "/" + (xpToLevelUp - xpForCurrentLevel);
		}
	}
}
