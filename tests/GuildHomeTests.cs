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
		var home = OpenGuildHome();

		Assert.Equal("Iron Wolves", Label(home, "_name"));
		Assert.Equal("2/50", Label(home, "_memberCount"));
		// The live Spring Cup gives no guild points or rank rewards (login.json): only the guild war is listed.
		Assert.Single(Child(home, "_eventTable").GetComponentsInChildren<GuildEventTimer>());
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
	public void ANewGuildHasNoRankYetAndTheFirstRewardStepToGo()
	{
		LogInToHome();
		CreateGuild("Fresh");

		var home = OpenGuildHome();

		var nextEp = UnityEngine.Object.FindObjectOfType<NextEpRewardCell>();
		Assert.Equal("0", Label(nextEp, "_epScoreLabel"));
		Assert.Equal("2000", Label(nextEp, "_epToGoLabel"));
		// Unranked: no bucket holds rank 0, so there is no rank reward.
		var rank = UnityEngine.Object.FindObjectOfType<CurrentRankRewardCell>();
		Assert.Equal("--", Label(rank, "_lbRankLabel"));
		Assert.Equal(string.Empty, Label(rank, "_lbRewardTitleLabel"));
		// The owner may edit the guild.
		Assert.True(Child(home, "_editButton").activeSelf);
	}

	[Fact]
	public void LeavingFromGuildHomeReturnsToTheGuildListAndDropsTheGuildsEventData()
	{
		JoinIronWolves();
		var home = OpenGuildHome();

		home.Leave();
		TopView<BridaFen.SceneTransitionManager.StandardPopupController>().OnRightButton();
		Engine.Run(2000, () => !home.gameObject.activeSelf, 2);

		Assert.True(UnityEngine.Object.FindObjectOfType<GuildSelectionController>().gameObject.activeSelf);
		Assert.Empty(SuperNovaModelManager.Instance.Get<Guild>().GuildEventData);
		Assert.Equal(Const.GamerGuildState.NoGuild, SuperNovaModelManager.Instance.Get<GamerGuild>().State);
		Assert.Equal(0, (int)server.Player(SELLEVAN.LCDSDK.GetAccessToken().Substring("lcd-local.".Length).Split('.')[0])["gamerGuild"]["guildId"]);
	}

	/// <summary>Guild 2 visited as SceneRouter.ToGuildVisitScene routes it, its panel loaded.</summary>
	static GuildVisitController OpenGuildVisit()
	{
		SceneRouter.ToGuildVisitScene(2);
		Engine.Run(2000, () => UnityEngine.Object.FindObjectOfType<GuildVisitController>() != null
			&& Label(UnityEngine.Object.FindObjectOfType<GuildVisitController>(), "_name") != string.Empty, 2);
		return UnityEngine.Object.FindObjectOfType<GuildVisitController>();
	}

	[Fact]
	public void VisitingAnotherGuildShowsItInTheVisitPanel()
	{
		LogInToHome();
		PlayThroughTheTutorial();
		var visit = OpenGuildVisit();
		Assert.Equal("Closed Circle", Label(visit, "_name"));
		Assert.Equal("1/50", Label(visit, "_memberCount"));
		// The member's row shows their guild stage squad (Captain, Archer, Guard), its leader first.
		Engine.Run(2000, () => UnityEngine.Object.FindObjectOfType<GuildMemberCell>() != null, 2);
		Assert.Equal(4, CampaignTests.Get(CampaignTests.Get(CampaignTests.Get(UnityEngine.Object.FindObjectOfType<GuildMemberCell>(), "_commanderProxy1"), "_currentThumbnailInfo"), "id"));
		// The home panel is off (inactive objects are not found).
		Assert.Null(UnityEngine.Object.FindObjectOfType<GuildHomeController>());
		Assert.Equal(2, ((GuildHomeModel)MVPStack.Instance.Peek().Model).VisitId);
	}

	[Fact]
	public void AttackingAVisitedGuildSearchesOneOfItsMembersForTheGuildStage()
	{
		LogInToHome();
		PlayThroughTheTutorial();
		// The attack needs each of the four guild stage squads led: their screen's auto deck fills them.
		SceneRouter.RedirectToScene(new RedirectParams(Const.RedirectType.Scene, "SpSquadScene"));
		TopView<SpSquadSceneController>().AutoSetDeck();
		TopView<AutoSelectPopupController>().OnCommanderSelect();
		Engine.Run(2000, Settled(() => !SuperNovaModelManager.Instance.Get<Gamer>().UgsDecks.HasEmptyDeck), 2);
		long gold = SuperNovaModelManager.Instance.Get<Gamer>().Gold;
		OpenGuildVisit().OnAttackButton();
		Engine.Run(2000, () => MVPStack.Instance.Peek().Model is UgsStageDetailModel, 2);

		var search = ((UgsStageDetailModel)MVPStack.Instance.Peek().Model).SearchResult;
		Assert.Equal(9002, search.OpponentId);
		Assert.Equal("Closed Circle", search.GuildName);
		// The search cost of the gamer's highest league (2) in gold.
		Assert.Equal(gold - 100, (long)server.Player(SELLEVAN.LCDSDK.CurrentUser.userId.ToString())["gamer"]["gold"]);
		// The squad's tier (1) prices the stage's start.
		Assert.Equal(5, ((UgsStageDetailModel)MVPStack.Instance.Peek().Model).StartStageCost);
		// The member's guild stage squad (Captain, Archer, Guard), each at the enemy units' hp; the
		// details' first enemy slot shows its leader.
		var squad = search.Decks["1"].Characters;
		Assert.Equal(new[] { 4, 5, 6 }, squad.Select(c => c.CharacterId));
		Assert.All(squad, c => Assert.True(c.Hp > 0));
		var slot = ((UgsStageDetailEnemySlot[])CampaignTests.Get(TopView<UgsStageDetailSceneController>(), "enemySlots"))[0];
		Assert.True(slot.gameObject.activeSelf);
		Assert.Equal(4, CampaignTests.Get(CampaignTests.Get(CampaignTests.Get(slot, "commanderFace"), "_currentThumbnailInfo"), "id"));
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
	public void AZonesRewardListFeaturesACommandersPortraitOrAnItemsThumbnail()
	{
		LogInToHome();
		PvpTests.PlayTheTutorialMatch();
		var scene = OpenTournament();
		scene.ShowZoneSelector();
		Engine.Run(2000, () => UnityEngine.Object.FindObjectOfType<TournamentZoneListItem>() != null, 2);

		UnityEngine.Object.FindObjectOfType<TournamentZoneListItem>().OnZoneRewardsSelected();
		Engine.Run(2000, () => UnityEngine.Object.FindObjectsOfType<TournamentFeatureRewardCell>().Length == 2, 2);

		Assert.Equal(SceneName.TournamentRewardListScene, MVPStack.Instance.CurrentScene);
		var cells = UnityEngine.Object.FindObjectsOfType<TournamentFeatureRewardCell>();
		// Rank 1 features a commander: the portrait with its name, no item thumbnail.
		var commander = cells.Single(c => c.rankLabel.text == "1");
		Assert.True(commander.commanderInitializer.gameObject.activeSelf);
		Assert.False(commander.item.activeSelf);
		Assert.Equal("Recruit", commander.commanderInitializer.infoInitializer.displayName.text);
		// Rank 2 features the item with its name and quantity.
		var item = cells.Single(c => c.rankLabel.text == "2");
		Assert.Equal("x3", item.quantityLabel.text);
		Assert.Equal("Potion", item.displayName.text);
		Assert.False(item.commanderInitializer.gameObject.activeSelf);

		// The commander's details open on that commander.
		commander.OnDetailClick();
		Engine.Run(2000, () => MVPStack.Instance.CurrentScene == SceneName.CommanderDetailsScene, 2);
		Assert.Equal(SceneName.CommanderDetailsScene, MVPStack.Instance.CurrentScene);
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
		JoinFromTheList("Iron Wolves");
	}

	/// <summary>
	/// The guild list as the home menu opens it, the guild's name searched, its cell tapped and
	/// Join on its details: the guild home opens, or the error popup. The list shown, if one is.
	/// </summary>
	internal static void JoinFromTheList(string name, GuildSelectionController shown = null)
	{
		var list = shown ?? OpenGuildList();
		Child(list, "_search").GetComponent<Text>().text = name;
		list.Search();
		Func<GuildCell> cell = () => UnityEngine.Object.FindObjectsOfType<GuildCell>().FirstOrDefault(c => Label(c, "_name") == name);
		Engine.Run(2000, () => cell() != null, 2);
		cell().Click();
		Func<GuildDetailsController> details = UnityEngine.Object.FindObjectOfType<GuildDetailsController>;
		Engine.Run(2000, () => details() != null && Label(details(), "_name") == name, 2);
		details().Join();
		Func<GuildHomeController> home = UnityEngine.Object.FindObjectOfType<GuildHomeController>;
		Engine.Run(2000, () => (home() != null && Label(home(), "_memberCount") != string.Empty) || MVPStack.Instance.Peek().IsModal, 2);
	}

	static GuildSelectionController OpenGuildList()
	{
		PlayThroughTheTutorial();
		SceneRouter.ToGuildHomeScene();
		Engine.Run(2000, () => UnityEngine.Object.FindObjectOfType<GuildSelectionController>() != null && !MVPStack.Instance.IsLoading, 2);
		return UnityEngine.Object.FindObjectOfType<GuildSelectionController>();
	}

	/// <summary>
	/// A guild of the player's own, made as the guild list's create button opens the creation
	/// screen with the master data's icons and its Create is tapped (a locked one made Private on
	/// its requirement dropdown): the home opens on the guild.
	/// </summary>
	internal static void CreateGuild(string name, bool locked = false)
	{
		OpenGuildList().Create();
		var edit = TopView<GuildEditSceneController>();
		foreach (var field in edit.GetComponentsInChildren<InputField>())
		{
			field.text = field.gameObject.name == "_name" ? name : "Night watch";
		}
		if (locked)
		{
			edit.GetComponentsInChildren<DropDownCell>(true).First(c => c.Content == "Private").OnClick();
		}
		edit.Create();
		Engine.Run(2000, () => UnityEngine.Object.FindObjectOfType<GuildHomeController>() != null
			&& Label(UnityEngine.Object.FindObjectOfType<GuildHomeController>(), "_memberCount") != string.Empty, 2);
	}

	/// <summary>As the home menu opens it; the guild home's panels hold their widgets three deep.</summary>
	internal static GuildHomeController OpenGuildHome(Func<bool> shown = null)
	{
		SceneRouter.ToGuildHomeScene();
		TopView<GuildHomeSceneController>();
		shown = shown ?? (() => UnityEngine.Object.FindObjectOfType<NextEpRewardCell>() != null);
		Engine.Run(2000, () => shown() && !MVPStack.Instance.IsLoading, 2);
		return UnityEngine.Object.FindObjectOfType<GuildHomeController>();
	}

	internal static GameObject Child(Component owner, string name)
	{
		return owner.GetComponentsInChildren<Transform>(true).First(t => t.gameObject.name == name).gameObject;
	}

	internal static string Label(Component owner, string field)
	{
		return owner.GetComponentsInChildren<Text>(true).First(t => t.gameObject.name == field).text;
	}
}
