/*
 * Fills a character info panel (name, affinity icon, rarity, stats and skill text) from a
 * character id or a ready CharacterStats, and can fade the panel's alpha with a HOTween tween.
 * Both UpdateStats overloads do the same work; the id overload first builds CharacterStats with a
 * second argument of 0.
 */
using UnityEngine;
using Holoville.HOTween;

using ThriftMasterData;

public class CharacterStatPanel : MonoBehaviour 
{
	public UILabel nameLabel;
	public UISprite affinityIcon;
	public CharacterRarityContainer rarityContainer;
	
	public StatsInitializer statsContainer;
	public CharacterSkills characterSkills;
	public UIPanel panel;
	
	public void Start()
	{
		affinityIcon.spriteName = string.Empty;
	}
	
	public void UpdateStats(int characterId)
	{
		// Does nothing unless the rarity container, name label and skills widget are all assigned;
		// statsContainer and affinityIcon are used without a check.
		if(rarityContainer != null && nameLabel != null && characterSkills != null)
		{
			CharacterStats character = new CharacterStats(characterId, 0);
			statsContainer.Initialize(character);
			// The second argument is true when EvolvesInto is positive.
			rarityContainer.SetRarity(character.Rarity, (character.EvolvesInto>0));
			CharacterStats.SetAffinity(character.Character.Affinity, affinityIcon);
			nameLabel.text = character.Character.Name;
			characterSkills.SetSkillsText(character);
		}
	}
	
	public void UpdateStats(CharacterStats charStats)
	{
		if(rarityContainer != null && nameLabel != null && characterSkills != null)
		{
			statsContainer.Initialize(charStats);
			rarityContainer.SetRarity(charStats.Rarity, (charStats.EvolvesInto>0));
			CharacterStats.SetAffinity(charStats.Character.Affinity, affinityIcon);
			nameLabel.text = charStats.Character.Name;
			characterSkills.SetSkillsText(charStats);
		}
	}

	public void FadePanel(float endAlpha, float duration)
	{
		TweenParms tweenparms = new TweenParms();
        tweenparms.Prop("alpha", endAlpha);

		if(panel != null)
		{
			// Tweens the panel's alpha to endAlpha over duration seconds, and is skipped when no
			// panel is assigned.
			HOTween.To(panel, duration, tweenparms);
		}
	}
}
