using UnityEngine;
using Xunit;

/// <summary>
/// The commander stat panels of the old selection chain (StatsInitializer, as the commander popup
/// and the level-up animation fill it) on a logged-in player's commander 101, whose levels are
/// 0, 100, 300, 600 and 1000 XP (master.json).
/// </summary>
public class SelectionTests : RosterTest
{
	StatsInitializer Panel(string gamerJson)
	{
		LogInWith(gamerJson);
		var panel = new GameObject("stats").AddComponent<StatsInitializer>();
		panel.experience = new GameObject("xp").AddComponent<UILabel>();
		panel.level = new GameObject("level").AddComponent<UILabel>();
		panel.Initialize(new CharacterStats(Gamer.Characters["101"]));
		return panel;
	}

	[Fact]
	public void ExperienceShowsTheProgressWithinTheCurrentLevel()
	{
		// 160 XP is level 2 (from 100), level 3 needs 300: 60 of 200 done.
		var panel = Panel("{ characters: { '101': { characterId: 101, xp: 160, ascension: 1, levelMax: 5 } } }");

		Assert.Equal("2/5", panel.level.text);
		Assert.Equal("60/200", panel.experience.text);
	}

	[Fact]
	public void ExperienceShowsMaxAtTheLevelCap()
	{
		var panel = Panel("{ characters: { '101': { characterId: 101, xp: 1000, ascension: 1, levelMax: 5 } } }");

		Assert.Equal("5/5", panel.level.text);
		Assert.Equal("MAX", panel.experience.text);
	}
}
