/*
 * Logs in through the test game server, then walks from the main event's progress screen to its
 * rewards list and back to its leaderboard. Along the way it checks the points, thresholds and
 * ranks the cells show and which leaderboard row is highlighted.
 */
using System.Linq;
using BridaFen.Common;
using BridaFen.MVP;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The main event's progress from its route, and its rewards list and leaderboard.</summary>
public class EventTests : GameServerTest
{
	[Fact]
	public void EventProgressShowsThePointsAndOpensTheRewardsAndTheLeaderboard()
	{
		LogInToHome();
		var stack = Singleton<MVPStack>.Instance;

		// As the home's event button (ButtonSceneRouter) routes.
		SceneRouter.ToEventProgressScene(SuperNovaModelManager.Instance.Get<EventStatus>().GetCurrentMainEvent(), "SD");
		var progress = TopView<EventProgressSceneController>();
		// Inactive children are included, so hidden labels count too.
		var texts = Object.FindObjectOfType<NextEpRewardCell>().GetComponentsInChildren<Text>(true).Select(t => t.text).ToArray();
		Assert.Contains("1500", texts);
		Assert.Contains("500", texts);
		Assert.Contains("1", Object.FindObjectOfType<CurrentRankRewardCell>().GetComponentsInChildren<Text>(true).Select(t => t.text));

		progress.OnRewardsClick();
		TopView<EventRewardsListSceneController>();
		var step = Object.FindObjectsOfType<NormalEpRewardCellHandler>().Single();
		Assert.Equal("2000", step.thresholdLabel.text);
		// The gamer has not reached the 2000-point step.
		Assert.False(step.IsReached);

		stack.Pop();
		TopView<EventProgressSceneController>();
		Object.FindObjectOfType<CurrentRankRewardCell>().ShowLeaderboard();
		TopView<LeaderboardListSceneController>();
		// Leaderboard rows arrive after a request, so the test waits for the first cell.
		Engine.Run(500, () => Object.FindObjectOfType<LeaderboardCell>() != null, 2);
		var row = Object.FindObjectsOfType<LeaderboardCell>().Single();
		Assert.Equal(SuperNovaModelManager.Instance.Get<Gamer>().Id, row.LeaderboardRow.Id);
		// The player's own row is marked by its active _highlight child.
		Assert.True(row.GetComponentsInChildren<Transform>(true).Single(t => t.name == "_highlight").gameObject.activeSelf);
	}
}
