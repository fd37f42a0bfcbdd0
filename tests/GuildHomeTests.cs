using System;
using System.Linq;
using BridaFen.Common;
using BridaFen.MVP;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GuildHomeTests : GameServerTest
{
	[Fact]
	public void GuildHomeShowsTheGuildAndItsStandingInTheLiveEvent()
	{
		JoinIronWolves();
		OpenGuildHome();

		var home = UnityEngine.Object.FindObjectOfType<GuildHomeController>();
		Assert.Equal("Iron Wolves", Label(home, "_name"));
		// The guild's points and rank in the login's live guild event (guild.json's eventData).
		var nextEp = UnityEngine.Object.FindObjectOfType<NextEpRewardCell>();
		Assert.Equal("1500", Label(nextEp, "_epScoreLabel"));
		Assert.Equal("500", Label(nextEp, "_epToGoLabel"));
		var rank = UnityEngine.Object.FindObjectOfType<CurrentRankRewardCell>();
		Assert.Equal("4", Label(rank, "_lbRankLabel"));
		Assert.Equal("Potion", Label(rank, "_lbRewardTitleLabel"));
		// With a live guild event the home opens on its event tab; a member may not edit the guild.
		Assert.True(Child(home, "_event").activeSelf);
		Assert.False(Child(home, "_info").activeSelf);
		Assert.False(Child(home, "_editButton").activeSelf);
	}

	[Fact]
	public void TheBankButtonOfGuildHomeOpensTheBankOfTheGuild()
	{
		JoinIronWolves();
		OpenGuildHome();
		var stack = MVPStack.Instance;

		UnityEngine.Object.FindObjectOfType<GuildHomeController>().BankClick();
		Engine.Run(2000, () => stack.CurrentScene == SceneName.GuildBankScene && !stack.IsLoading, 2);

		Assert.Equal(SceneName.GuildBankScene, stack.CurrentScene);
		Assert.Equal(1, ((GuildBankModel)stack.Peek().Model).Guild.Id);
	}

	void JoinIronWolves()
	{
		LogInToHome();
		bool joined = false;
		new GuildHomeModel().Join(1, () => joined = true, (code, reason) => throw new Exception(reason));
		Engine.Run(2000, () => joined, 2);
		// A player past the tutorial: the guild feature is open.
		foreach (TutorialController.Step step in Enum.GetValues(typeof(TutorialController.Step)))
		{
			Singleton<TutorialController>.Instance.CompleteStep(step);
		}
	}

	/// <summary>As the home menu opens it; the guild home's panels hold their widgets three deep.</summary>
	void OpenGuildHome()
	{
		Placeholders.MaxDepth = 3;
		try
		{
			SceneRouter.ToGuildHomeScene();
			Engine.Run(2000, () => UnityEngine.Object.FindObjectOfType<NextEpRewardCell>() != null && !MVPStack.Instance.IsLoading, 2);
		}
		finally
		{
			Placeholders.MaxDepth = 2;
		}
	}

	static GameObject Child(Component owner, string name)
	{
		return owner.GetComponentsInChildren<Transform>(true).First(t => t.gameObject.name == name).gameObject;
	}

	static string Label(Component owner, string field)
	{
		return owner.GetComponentsInChildren<Text>(true).First(t => t.gameObject.name == field).text;
	}
}
