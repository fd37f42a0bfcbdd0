using UnityEngine;
using Xunit;

/// <summary>
/// The commander stat panels of the old selection chain (StatsInitializer, as the commander popup
/// and the level-up animation fill it) on the gifts' commander 101, whose levels are 0, 100, 300,
/// 600 and 1000 XP (master.json), trained on its details screen.
/// </summary>
public class SelectionTests : RosterTest
{
	/// <summary>
	/// The new player claims the gifts and trains commander 101 (level 1 of 5) with its details'
	/// train button: a short press trains one level, a held one up to the cap.
	/// </summary>
	StatsInitializer Panel(bool held)
	{
		LogInAndClaimTheGifts();
		var details = CommanderTests.OpenDetailsFromRoster(101);
		if (held)
		{
			CommanderTests.TrainToTheCap(details);
		}
		else
		{
			CommanderTests.TrainOnce(details);
		}
		Engine.Run(3000, Settled(() => Gamer.Characters["101"].GetStats().Level == (held ? 5 : 2)), 2);
		var panel = new GameObject("stats").AddComponent<StatsInitializer>();
		panel.experience = new GameObject("xp").AddComponent<UILabel>();
		panel.level = new GameObject("level").AddComponent<UILabel>();
		panel.Initialize(new CharacterStats(Gamer.Characters["101"]));
		return panel;
	}

	[Fact]
	public void ExperienceShowsTheProgressWithinTheCurrentLevel()
	{
		// Trained to level 2 (from 100 XP) with 100 XP, level 3 needs 300: 0 of 200 done.
		var panel = Panel(false);

		Assert.Equal("2/5", panel.level.text);
		Assert.Equal("0/200", panel.experience.text);
	}

	[Fact]
	public void ExperienceShowsMaxAtTheLevelCap()
	{
		var panel = Panel(true);

		Assert.Equal("5/5", panel.level.text);
		Assert.Equal("MAX", panel.experience.text);
	}
}
