/*
 * Writes a character's name, level, rarity, stats and boost percentages into whichever UI labels
 * are wired, and SetText skips the unassigned ones. Every Initialize overload ends in the
 * six-argument one, which adds the race bonus to each boost but shows the base stats.
 * InitWithStageCharacter instead shows stats already multiplied by the boosts. UpdateLevelUpStats
 * is a coroutine that redraws the labels after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fills a commander's name, level, rarity and stats into its labels. Boosts are fractions of the
/// shown stat (0.1 shows "+10%"); race boosts add the bonus of the commander's race.
/// </summary>
public class CharacterInfoInitializer : MonoBehaviour
{
	public Text displayName;
	public Text secondaryTitle;
	public Text level;
	public Text hitpoints;
	public Text attack;
	public Text defense;
	public Text wisdom;
	public Text hpBoost;
	public Text attackBoost;
	public Text defenseBoost;
	public Text wisdomBoost;
	public RarityComponent rarityContainer;

	public void Initialize(IGamerCharacterStats stats)
	{
		// Passing no race list and zero boosts empties every boost label.
		Initialize(stats, null, 0f, 0f, 0f, 0f);
	}

	public void Initialize(IGamerCharacterStats stats, float hpBoost, float atkBoost, float defBoost, float wisBoost)
	{
		Initialize(stats, null, hpBoost, atkBoost, defBoost, wisBoost);
	}

	public void Initialize(IGamerCharacterStats stats, List<RaceMatchBonus> raceBoosts, float hpBoost, float atkBoost, float defBoost, float wisBoost)
	{
		// A null stats leaves every label as it was.
		if (stats == null)
		{
			return;
		}
		// The same race bonus goes onto all four boosts, so a boost of 0.1 with race 0.05 shows
		// "+15%".
		float race = RaceBonus(stats.Race, raceBoosts);
		InitInfo(stats);
		// Passing 0 as maxBoost always yields the plain "cur/max" form.
		ShowLevel(stats.Level, stats.LevelMax, 0);
		ShowStats(stats.Hp, stats.Attack, stats.Defense, stats.Wisdom);
		ShowBoosts(hpBoost + race, atkBoost + race, defBoost + race, wisBoost + race);
	}

	public void InitWithStageCharacter(IGamerCharacterStats stats, float hpBoost, float atkBoost, float defBoost, float wisBoost)
	{
		if (stats == null)
		{
			return;
		}
		InitInfo(stats);
		ShowLevel(stats.Level, stats.LevelMax, 0);
		// A stage character's stats are raised by the stage's boosts.
		ShowStats(Mathf.FloorToInt(stats.Hp * (1f + hpBoost)), Mathf.FloorToInt(stats.Attack * (1f + atkBoost)),
			Mathf.FloorToInt(stats.Defense * (1f + defBoost)), Mathf.FloorToInt(stats.Wisdom * (1f + wisBoost)));
		// The stats already include the boosts, so HP 999 with 0.1 shows floor(1098.9) = 1098
		// beside "+10%".
		ShowBoosts(hpBoost, atkBoost, defBoost, wisBoost);
	}

	public void InitInfo(IGamerCharacterStats stats)
	{
		SetText(displayName, stats.Name);
		SetText(secondaryTitle, stats.SecondaryTitle);
		if (rarityContainer != null)
		{
			rarityContainer.Init(stats.Rarity, 0);
		}
	}

	public void ShowLevel(int cur, int max, int maxBoost)
	{
		// For example, cur 30, max 50 and maxBoost 5 give "30/50+5", while a maxBoost of 0 or less
		// gives "30/50".
		SetText(level, maxBoost > 0 ? cur + "/" + max + "+" + maxBoost : cur + "/" + max);
	}

	public IEnumerator UpdateLevelUpStats(IGamerCharacterStats stats, GameObject increaseEffect, float duration)
	{
		if (increaseEffect != null)
		{
			increaseEffect.SetActive(true);
		}
		// The labels keep their old values until the wait ends. Initialize(stats) then redraws
		// them with no boosts, and only after that is the effect hidden.
		yield return new WaitForSeconds(duration);
		Initialize(stats);
		if (increaseEffect != null)
		{
			increaseEffect.SetActive(false);
		}
	}

	private void ShowStats(int hp, int atk, int def, int wis)
	{
		SetText(hitpoints, hp.ToString());
		SetText(attack, atk.ToString());
		SetText(defense, def.ToString());
		SetText(wisdom, wis.ToString());
	}

	private void ShowBoosts(float hp, float atk, float def, float wis)
	{
		SetText(hpBoost, BoostText(hp));
		SetText(attackBoost, BoostText(atk));
		SetText(defenseBoost, BoostText(def));
		SetText(wisdomBoost, BoostText(wis));
	}

	private static float RaceBonus(int race, List<RaceMatchBonus> raceBoosts)
	{
		if (raceBoosts == null)
		{
			return 0f;
		}
		float bonus = 0f;
		foreach (RaceMatchBonus b in raceBoosts)
		{
			if (b.Race == race)
			{
				// Every entry that matches the race adds its bonus, so duplicate entries stack.
				bonus += (float)b.Bonus;
			}
		}
		return bonus;
	}

	private static string BoostText(float boost)
	{
		// Only exactly zero gives empty text. F0 rounds to whole percents, so 0.004 shows "+0%".
		return boost == 0f ? string.Empty : "+" + (boost * 100f).ToString("F0") + "%";
	}

	private static void SetText(Text label, string text)
	{
		if (label != null)
		{
			label.text = text;
		}
	}
}
