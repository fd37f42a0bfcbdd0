using System;
using System.Linq;
using BridaFen.Common;
using BridaFen.MVP;
using UnityEngine;
using UnityEngine.UI;
using BridaFen.TournamentModule.Model;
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

	[Fact]
	public void TheTournamentRouteOpensTheLiveTournamentOnItsRegistration()
	{
		LogInToHome();
		var scene = OpenTournament();

		Assert.Equal("Spring Cup", Label(scene, "_titleLabel"));
		Assert.True(Child(scene, "_registrationController").activeSelf);
		Assert.False(Child(scene, "_registeredInfoController").activeSelf);
	}

	[Fact]
	public void ARegisteredPlayerSeesTheRegisteredPanelOfTheTournament()
	{
		LogInToHome();
		TournamentError error = new TournamentError(-99, null);
		BridaFen.TournamentModule.RegistrationService.register(new TournamentHttpRequestProxy(), "t-spring", "z-bronze", "{}", e => error = e);
		Engine.Run(2000, () => error == null || error.errorCode != -99, 2);

		var scene = OpenTournament();

		Assert.True(Child(scene, "_registeredInfoController").activeSelf);
		Assert.False(Child(scene, "_registrationController").activeSelf);
	}

	[Fact]
	public void AZonesRewardListFeaturesTheFirstItemOfAFeaturedReward()
	{
		LogInToHome();
		Singleton<TutorialController>.Instance.CompleteStep(TutorialController.Step.Pvp);
		var scene = OpenTournament();
		scene.ShowZoneSelector();
		Engine.Run(2000, () => UnityEngine.Object.FindObjectOfType<TournamentZoneListItem>() != null, 2);

		UnityEngine.Object.FindObjectOfType<TournamentZoneListItem>().OnZoneRewardsSelected();
		Engine.Run(2000, () => UnityEngine.Object.FindObjectOfType<TournamentFeatureRewardCell>() != null, 2);

		var cell = UnityEngine.Object.FindObjectOfType<TournamentFeatureRewardCell>();
		Assert.Equal(SceneName.TournamentRewardListScene, MVPStack.Instance.CurrentScene);
		Assert.Equal("1", cell.rankLabel.text);
		Assert.Equal("x3", cell.quantityLabel.text);
		Assert.Equal("Potion", cell.displayName.text);
		Assert.False(cell.commanderInitializer.gameObject.activeSelf);
	}

	TournamentEventSceneController OpenTournament()
	{
		// As a redirect to the tournament opens the live tournament event of the login's event status.
		SceneRouter.RedirectToScene(new RedirectParams(Const.RedirectType.Scene, "TournamentEventProgressScene"));
		Engine.Run(2000, () => UnityEngine.Object.FindObjectOfType<TournamentEventSceneController>() != null
			&& !Child(UnityEngine.Object.FindObjectOfType<TournamentEventSceneController>(), "_infoController").activeSelf, 2);
		Engine.Run(2000, () => !Child(UnityEngine.Object.FindObjectOfType<TournamentEventSceneController>(), "_zoneController").activeSelf
			|| !Child(UnityEngine.Object.FindObjectOfType<TournamentEventSceneController>(), "_registrationController").activeSelf, 2);
		Assert.Equal(SceneName.TournamentEventProgressScene, MVPStack.Instance.CurrentScene);
		return UnityEngine.Object.FindObjectOfType<TournamentEventSceneController>();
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
