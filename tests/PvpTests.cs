using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BridaFen.Common;
using BridaFen.MVP;
using BridaFen.Supernova.Client;
using Newtonsoft.Json.Linq;
using Xunit;

/// <summary>
/// PvP against the server stand-in: the league list and match models read the player's PvP state
/// as PvPController.SyncPvpStatus stores it; matching over the PubNub bus on the matching screen
/// (PvpMatchingSceneController) from the league list to the battle; the match's turns as PvPController sends them and PvPSceneModel
/// takes the server's messages; the results popup as the match scene shows it; cancel and forfeit.
/// </summary>
public class PvpTests : GameServerTest
{
	GamerPvp SyncPvpStatus()
	{
		var status = Request<SupernovaResponseData<PvpStatusResponse>>("/pvp/status");
		var gamer = SuperNovaModelManager.Instance.Get<Gamer>();
		gamer.Pvp = status.Result.updatedPvpStats;
		return gamer.Pvp;
	}

	T Post<T>(string path, object body = null) where T : class
	{
		T result = null;
		Singleton<BBRequest>.Instance.Post<T>(path, body, r => result = r);
		UnityEngine.Engine.Run(2000, () => result != null, 2);
		return result;
	}

	[Fact]
	public void LeagueListAndMatchShowThePlayersTierStarsLeagueAndStreak()
	{
		LogInToHome();
		SyncPvpStatus();
		var list = new PvpListSceneModel(null);
		list.RefreshPvpInfoFromGamer();
		Assert.Equal((2, 1, 2), (list.TotalPvpTiers, list.GamerPvpTier, list.GamerPvpStarCount));
		var match = new PvpMatchSceneModel(Const.PvpMatchupType.NONE, Const.PvpBattleType.SQUAD, Const.PvpRankType.LP, null, list.GamerPvpTier);
		Assert.Equal("League 2", match.League.Name);
		Assert.Equal(1.2, match.WinStreakMultiplier);
		Assert.True(match.IsLeagueMatch);
	}

	[Fact]
	public void ACancelledSearchCanStartAgainButAStartedMatchBlocksANewOne()
	{
		LogInToHome();
		var first = Post<JObject>("/pvp/start");
		Assert.StartsWith("pvp-", (string)first["result"]["client_id"]);
		Post<JObject>("/pvp/cancel");
		var second = Post<JObject>("/pvp/start");
		Assert.NotEqual((string)first["result"]["client_id"], (string)second["result"]["client_id"]);
		Post<JObject>("/pvp/present");
		var third = Post<JObject>("/pvp/start");
		Assert.Null(third["result"]["client_id"]);
		Assert.False(string.IsNullOrEmpty((string)third["result"]["pvpBattle"]["current_battle"]));
	}

	static string User
	{
		get { return SELLEVAN.LCDSDK.GetAccessToken().Substring("lcd-local.".Length).Split('.')[0]; }
	}

	static Gamer Gamer
	{
		get { return SuperNovaModelManager.Instance.Get<Gamer>(); }
	}

	/// <summary>Matching as PvpMatchingSceneController runs it: its callbacks, then StartMatching and CheckTimeout each frame.</summary>
	PvPSceneModel Match(Const.PvpRankType rankType = Const.PvpRankType.LP)
	{
		// The static client of an earlier test's world outlives Program.Start, so InstantiatePubnub
		// would not make the manager that runs the message handlers in this one.
		Assert.NotNull(PubnubManager.Instance);
		PubnubManager.InstantiatePubnub(AppConfig.pubnubPublishKey, AppConfig.pubnubSubscribeKey, AppConfig.pubnubSecretKey, Gamer.Id.ToString());
		var matchScene = new PvpMatchSceneModel(Const.PvpMatchupType.NONE, Const.PvpBattleType.SQUAD, rankType, null, 2);
		var matching = new PvpMatchingSceneModel(1, matchScene, null);
		PvPSceneModel battle = null;
		string failure = null;
		matching.MatchingStarted = () => { };
		matching.MatchingFail = userCancel => failure = "fail " + userCancel;
		matching.StartBattleError = code => failure = "error " + code;
		matching.AlreadyInBattleError = () => failure = "already in battle";
		// As SceneRouter.ToPvpBattle builds the battle's model from what matching hands over.
		matching.MatchingSucceed = (tracker, battleState, gameState) => battle = new PvPSceneModel(tracker, battleState, gameState, matching.tier, matching.pvpMatchupType, matching.pvpBattleType, matching.pvpRankType, matching.CurrentEvent);
		matching.StartMatching();
		UnityEngine.Engine.Run(3000, () => { matching.CheckTimeout(); return battle != null || failure != null; }, 2);
		Assert.Null(failure);
		return battle;
	}

	/// <summary>Sends the turn's command as PvPController.SendPvpAction does, then takes the server's next message as its Update does.</summary>
	PvPSceneModel.PvPMessageType Act(PvPSceneModel battle, int cmd)
	{
		var args = new Dictionary<string, object> { { "action", new BattleScene.BattleCommand { cmd = cmd, skillCmd = -1 } }, { "turn", battle.GameState.turn } };
		return Send(battle, "/pvp/act", args);
	}

	/// <summary>Lets the turn's timer run out as PvPController.SendPvpIdle does.</summary>
	PvPSceneModel.PvPMessageType Idle(PvPSceneModel battle)
	{
		return Send(battle, "/pvp/idle", new Dictionary<string, int> { { "turn", battle.GameState.turn } });
	}

	/// <summary>Gives the match up as PvPController.OnSendForfeit does.</summary>
	PvPSceneModel.PvPMessageType Forfeit(PvPSceneModel battle)
	{
		return Send(battle, "/pvp/forfeit", null);
	}

	PvPSceneModel.PvPMessageType Send(PvPSceneModel battle, string path, object args)
	{
		Post<JObject>(path, args);
		PvPSceneModel.PvPMessageType? message = null;
		battle.PvpMessage = type => message = type;
		UnityEngine.Engine.Run(2000, () => { battle.CheckMessageQueue(); return message != null; }, 2);
		return message.Value;
	}

	[Fact]
	public void ThePvpMenuFromTheHomeShowsTheLiveEventsCellsAndTheLeagues()
	{
		LogInToHome();
		// The login's live PvP events (guild war, spring cup), then the league.
		Assert.Equal(new int?[] { null, 60, 61 }, PvpMenuCells().Select(c => Event(c)?.Id).OrderBy(id => id).ToArray());
	}

	/// <summary>The home's PvP button, to the PvP menu's cells (from the CDN).</summary>
	static PvpMenuCell[] PvpMenuCells()
	{
		UnityEngine.Object.FindObjectOfType<RedirectTo>().OnClick();
		TopView<PvpMenuSceneController>();
		UnityEngine.Engine.Run(2000, () => UnityEngine.Object.FindObjectsOfType<PvpMenuCell>().Length == 3, 2);
		return UnityEngine.Object.FindObjectsOfType<PvpMenuCell>();
	}

	static EventStatus.Event Event(PvpMenuCell cell)
	{
		return (EventStatus.Event)typeof(PvpMenuCell).GetField("evt", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(cell);
	}

	[Fact]
	public void ALeagueChosenFromTheHomesPvpMenuMatchesOverTheBusOnTheMatchingScreenAndGoesToTheBattle()
	{
		LogInToHome();
		SyncPvpStatus();
		int energy = Gamer.BattleEnergy;
		FightFromTheLeagueList();

		Assert.Equal(new[] { "PvpMenuScene", "PvpListScene", "PvpMatchScene", "PvpMatchingScene" }, UnityEngine.Engine.LoadedScenes.Skip(5).Take(4).ToArray());
		Assert.Equal(SceneName.BattleScene, MVPStack.Instance.CurrentScene);
		var battle = (PvPSceneModel)((BattleSceneModel)MVPStack.Instance.Peek().Model).battleModel;
		Assert.Equal((9001, 2), (battle.BattleState.OpponentId, battle.BattleState.LeagueId));
		Assert.Equal((string)server.Player(User)["pvpBattle"]["channel_id"], battle.pubnubTracker.GetChannel());
		Assert.Equal(battle.GameState.id, (string)server.Player(User)["pvpBattle"]["current_battle"]);
		Assert.Equal(energy - 1, Gamer.BattleEnergy);
	}

	/// <summary>From the home, the league list's second league tapped (or the given match screen), the match screen's fight, and the opponent-found cut-in tapped, to the battle.</summary>
	internal static void FightFromTheLeagueList(PvpFightButton fight = null)
	{
		// The match screen's fight opens the matching screen for the battle's energy.
		(fight ?? MatchScreenFromTheLeagueList()).OnClick();
		UnityEngine.Engine.Run(3000, () =>
		{
			// The opponent-found cut-in, tapped, ends.
			foreach (var cutin in UnityEngine.Object.FindObjectsOfType<EventCutinPopupController>())
				cutin.OnNext();
			return MVPStack.Instance.CurrentScene == SceneName.BattleScene;
		}, 2);
	}

	/// <summary>From the home, the PvP menu's league and the league list's second league tapped, to the match screen; its fight button.</summary>
	static PvpFightButton MatchScreenFromTheLeagueList()
	{
		// The static client of an earlier test's world outlives Program.Start (see Match).
		Assert.NotNull(PubnubManager.Instance);
		PvpMenuCells().Single(c => Event(c) == null).OnCellClick();
		UnityEngine.Engine.Run(2000, () => UnityEngine.Object.FindObjectOfType<PvpListSceneController>() != null, 2);
		// The second league's cell, tapped.
		var list = UnityEngine.Object.FindObjectOfType<PvpListSceneController>();
		list.layout.transform.GetChild(1).GetComponent<PvpListCell>().OnItemClick();
		return (PvpFightButton)typeof(PvpMatchSceneController).GetField("fightButton", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(TopView<PvpMatchSceneController>());
	}

	[Fact]
	public void AMatchFromTheLeagueListIsPlayedByTapsToTheResultsWithTheServersLeaguePoints()
	{
		LogInToHome();
		SyncPvpStatus();
		FightFromTheLeagueList();
		PlayToTheResults();
		// The stats play, then the league points count up to the server's.
		var progress = Field<PvpResultProgressController>(null, "progressController")();
		var points = Field<UnityEngine.UI.Text>(progress, "pointsLabel");
		UnityEngine.Engine.Run(3000, () => points().text == "170", 2);
		Assert.Equal((170, "170", "+20"), ((int)server.Player(User)["gamer"]["pvp"]["lp"], points().text, Field<UnityEngine.UI.Text>(progress, "gainedLabel")().text));
		Assert.Equal(BBLocalization.Get("ui_pvp_victory"), Field<UnityEngine.UI.Text>(null, "title")().text);
	}

	[Fact]
	public void TheFirstLeagueMatchsResultsAskAboutFullMoraleWhoseYesTurnsTheMoraleReminderOnAndGoesOn()
	{
		LogInToHome();
		SyncPvpStatus();
		FightFromTheLeagueList();
		PlayToTheResults();
		UnityEngine.Engine.Run(3000, () => Field<UnityEngine.GameObject>(null, "nextButton")().activeSelf, 2);
		UnityEngine.Object.FindObjectOfType<PvpResultsPopupController>().OnNext();

		var popup = TopView<BridaFen.SceneTransitionManager.StandardPopupController>();
		Assert.Equal((string)Data("master.json")["NotificationPopup"]["4"]["Title"], ((StandardPopupDataModel)popup.StackItem.Model).title);
		popup.OnRightButton();
		Assert.True(BBPrefs.NotificationsEnabled);
		Assert.True(BBPrefs.MoraleNotificationEnabled);
		// Before the PvP step is done, the results finish it and lead home, with its header, menu and raid button.
		UnityEngine.Engine.Run(3000, () => UnityEngine.Engine.LoadedScenes.Last() == "HomeScene" && !MVPStack.Instance.IsLoading, 2);
		Assert.True(TutorialController.Instance.IsPvpStepsComplete);
		Assert.All(new[] { typeof(MainHeaderController), typeof(MoreMenuController), typeof(RaidBossUIListController) }, t => Assert.NotNull(UnityEngine.Object.FindObjectOfType(t)));
	}

	/// <summary>
	/// Once the coin toss opens the first turn to input, the match's commanders tapped each frame until
	/// the server's last turn ends it with the results.
	/// </summary>
	static void PlayToTheResults()
	{
		UnityEngine.Engine.Run(3000, () => UnityEngine.Object.FindObjectOfType<BattleSceneController>() != null, 2);
		BattleTests.WaitForInput();
		// Each turn the commanders are tapped; the server's last turn ends the match with its result.
		UnityEngine.Engine.Run(4000, () =>
		{
			BattleTests.TapCommanders();
			return Field<UnityEngine.GameObject>(null, "nextButton")() != null;
		}, 2);
	}

	/// <summary>
	/// The player's first league match, from the home's PvP menu and the league list (or the given match screen), played to its
	/// results; their Next (the morale question declined) finishes the PvP tutorial step and leads home.
	/// </summary>
	internal static void PlayTheTutorialMatch(PvpFightButton fight = null)
	{
		FightFromTheLeagueList(fight);
		PlayToTheResults();
		UnityEngine.Engine.Run(3000, () => Field<UnityEngine.GameObject>(null, "nextButton")().activeSelf, 2);
		UnityEngine.Object.FindObjectOfType<PvpResultsPopupController>().OnNext();
		TopView<BridaFen.SceneTransitionManager.StandardPopupController>().OnLeftButton();
		UnityEngine.Engine.Run(3000, () => UnityEngine.Engine.LoadedScenes.Last() == "HomeScene" && !MVPStack.Instance.IsLoading, 2);
	}

	[Fact]
	public void TheTournamentsPvpTutorialMatchPlayedToTheResultsFinishesThePvpStepSoTheTournamentThenOpensItsZones()
	{
		LogInToHome();
		Func<TournamentEventSceneController, string, UnityEngine.GameObject> panel = (screen, name) =>
			((UnityEngine.MonoBehaviour)typeof(TournamentEventSceneController).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(screen)).gameObject;
		Func<TournamentEventSceneController> tournament = () =>
		{
			SceneRouter.ToEventProgressScene(SuperNovaModelManager.Instance.Get<EventStatus>().GetCurrentTournamentEvent(), "Pvp");
			var screen = TopView<TournamentEventSceneController>();
			UnityEngine.Engine.Run(2000, () => !panel(screen, "_infoController").activeSelf, 2);
			return screen;
		};
		// Before the PvP step the tournament's intro offers the tutorial match; yes opens its match screen.
		tournament().ShowZoneSelector();
		TopView<BridaFen.SceneTransitionManager.StandardPopupController>().OnRightButton();
		PlayTheTutorialMatch((PvpFightButton)typeof(PvpMatchSceneController).GetField("fightButton", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(TopView<PvpMatchSceneController>()));

		var again = tournament();
		again.ShowZoneSelector();
		Assert.True(panel(again, "_zoneController").activeSelf);
	}

	[Fact]
	public void AnActedTurnComesBackOverTheBusAsTheNextRoundWithBothSidesCommands()
	{
		LogInToHome();
		PvPSceneModel battle = Match();
		Assert.Equal(PvPSceneModel.PvPMessageType.NextRound, Act(battle, 3));
		Assert.Equal(2, battle.GameState.turn);
		Assert.Equal(3, battle.BattleState.commands[Gamer.Id.ToString()].commandList.Single().cmd);
		// The opponent takes its turn too: its first commander.
		Assert.Equal(0, battle.BattleState.commands["9001"].commandList.Single().cmd);
	}

	[Fact]
	public void AWonMatchIntoTheNextLeagueShowsTheRankUpInTheResultsPopup()
	{
		LogInToHome();
		// Two won matches bring the new player's points to the league's last step.
		Win(Match());
		Win(Match());
		Assert.Equal(190, SyncPvpStatus().Lp);
		PvPSceneModel battle = Match();
		PvpResult result = Win(battle);
		GamerPvp pvp = SyncPvpStatus();
		Assert.Equal((210, 3), (pvp.Lp, pvp.CurrentLeague));

		ShowResults(battle, result, Const.PvpBattleType.SQUAD);
		UnityEngine.Engine.Run(3000, () => Field<UnityEngine.GameObject>(null, "nextButton")().activeSelf, 2);
		Assert.Equal(BBLocalization.Get("ui_rank_up"), Field<UnityEngine.UI.Text>(null, "title")().text);
		Assert.Equal("League 3", Field<UnityEngine.UI.Text>(Field<PvpRankChangeAnimation>(null, "rankAnimation")(), "leagueName")().text);
	}

	[Fact]
	public void AMatchWhereThePlayerOnlyIdledIsAbandonedWithoutMovingLeaguePoints()
	{
		LogInToHome();
		PvPSceneModel battle = Match();
		Assert.Equal(PvPSceneModel.PvPMessageType.NextRound, Idle(battle));
		Assert.Empty(battle.BattleState.commands[Gamer.Id.ToString()].commandList);
		Idle(battle);
		Assert.Equal(PvPSceneModel.PvPMessageType.Abandon, Idle(battle));
		Assert.Equal(150, SyncPvpStatus().Lp);
	}

	[Fact]
	public void TheMatchingScreenWhileAMatchIsUnderwayShowsThePreviousBattlePopupWhoseOkLeavesItAndClearsThePvpId()
	{
		LogInToHome();
		Match();
		var stack = MVPStack.Instance;
		stack.Push(new Scene(SceneName.PvpMatchingScene, new PvpMatchingSceneModel(1, new PvpMatchSceneModel(Const.PvpMatchupType.NONE, Const.PvpBattleType.SQUAD, Const.PvpRankType.LP, null, 2), null)), StackBehaviour.None);
		Func<BridaFen.SceneTransitionManager.StandardPopupController> popup = () =>
			UnityEngine.Object.FindObjectsOfType<BridaFen.SceneTransitionManager.StandardPopupController>().FirstOrDefault(v => v.StackItem == stack.Peek());
		UnityEngine.Engine.Run(2000, () => popup() != null, 2);
		Assert.Equal(BBLocalization.Get("popup_title_previous_battle_resolved"), ((StandardPopupDataModel)stack.Peek().Model).title);
		Assert.Null(Gamer.PvpId);
		popup().OnRightButton();
		UnityEngine.Engine.Run(2000, () => stack.CurrentScene == SceneName.HomeScene, 2);
		Assert.Equal(SceneName.HomeScene, stack.CurrentScene);
	}

	[Fact]
	public void AForfeitFromTheBattleIsALossWhosePopupLeadsToTheResultsWithTheLowerLeagueBelowItsFirstPoint()
	{
		LogInToHome();
		// Forfeited matches bring the new player's points down to the league's first point.
		for (int lp = 150; lp > 100; lp -= 10)
			Assert.Equal(PvPSceneModel.PvPMessageType.Forfeit, Forfeit(Match()));
		Assert.Equal((100, 2), (SyncPvpStatus().Lp, Gamer.Pvp.CurrentLeague));
		FightFromTheLeagueList();
		UnityEngine.Engine.Run(3000, () => UnityEngine.Object.FindObjectOfType<BattleSceneController>() != null, 2);
		BattleTests.WaitForInput();
		// The coin toss opens the first turn to input.
		Assert.True(UnityEngine.Object.FindObjectOfType<BattleSceneController>().uiCanvasGroup.interactable);
		// The forfeit button goes out after it has been held for three seconds; the server's end by forfeit is told in a popup first.
		UnityEngine.Object.FindObjectOfType<BattleSceneController>().forfeitController.OnForfeitClicked();
		UnityEngine.Engine.Run(3000, () => MVPStack.Instance.Peek().Model is StandardPopupDataModel, 2);
		Assert.Equal(BBLocalization.Get("popup_title_pvp_forfeit_lose"), ((StandardPopupDataModel)MVPStack.Instance.Peek().Model).title);
		TopView<BridaFen.SceneTransitionManager.StandardPopupController>().OnRightButton();

		UnityEngine.Engine.Run(4000, () =>
		{
			foreach (var cutin in UnityEngine.Object.FindObjectsOfType<EventCutinPopupController>())
				cutin.OnNext();
			return Field<UnityEngine.GameObject>(null, "nextButton")() != null && Field<UnityEngine.GameObject>(null, "nextButton")().activeSelf;
		}, 2);
		Assert.Equal(BBLocalization.Get("ui_pvp_defeat"), Field<UnityEngine.UI.Text>(null, "title")().text);
		Assert.False(Field<PvpResultStatsController>(null, "statsController")().gameObject.activeSelf);
		// The badge changes once the rank-down has played.
		var league = Field<UnityEngine.UI.Text>(Field<PvpRankChangeAnimation>(null, "rankAnimation")(), "leagueName");
		UnityEngine.Engine.Run(100, () => league().text == "League 1", 2);
		Assert.Equal("League 1", league().text);
		Assert.Equal((90, 1, 0), (Gamer.Pvp.Lp, Gamer.Pvp.CurrentLeague, Gamer.Pvp.ConsecutiveBattlesWon));
	}

	[Fact]
	public void APlatoonMatchOpensOnItsBattlesAndBackGoesOnToTheWinsStats()
	{
		LogInToHome();
		PvPSceneModel battle = Match();
		PvpResult result = Win(battle);
		// As PvPController.GoToPvpHome keeps a platoon's battles for the results.
		result.SetPlatoonResult(new List<string> { Gamer.Id.ToString(), "9001", Gamer.Id.ToString() }, battle.BattleState.PlayerDeck, battle.BattleState.OpponentDeck);
		PvpResultsPopupController popup = ShowResults(battle, result, Const.PvpBattleType.PLATOON);
		var platoon = Field<PlatoonMatchResultController>(null, "platoonController")();
		var stats = Field<PvpResultStatsController>(null, "statsController")();
		Assert.True(platoon.gameObject.activeSelf);
		Assert.False(stats.gameObject.activeSelf);
		popup.OnBackButton();
		Assert.False(platoon.gameObject.activeSelf);
		Assert.True(stats.gameObject.activeSelf);
		UnityEngine.Engine.Run(3000, () => Field<UnityEngine.GameObject>(null, "nextButton")().activeSelf, 2);
	}

	[Fact]
	public void TheMatchScreensFightWithNoEnergyRefillsItAtTheMasterPriceForPremiumCurrencyAndTheNextFightSearches()
	{
		LogInToHome();
		BuyPremium(7);
		var fight = MatchScreenFromTheLeagueList();
		// The battle energy is spent by fights whose search is cancelled on the matching screen.
		for (int left = Gamer.BattleEnergy; left > 0; left--)
		{
			fight.OnClick();
			var matching = TopView<PvpMatchingSceneController>();
			UnityEngine.Engine.Run(2000, Settled(() => Gamer.BattleEnergy == left - 1), 2);
			matching.OnCancelButton();
			UnityEngine.Engine.Run(2000, () => MVPStack.Instance.CurrentScene == SceneName.PvpMatchScene && !MVPStack.Instance.IsLoading, 2);
		}
		Assert.Equal(0, (int)server.Player(User)["gamer"]["battleEnergy"]);
		fight.OnClick();
		var popup = TopView<BridaFen.SceneTransitionManager.StandardPopupController>();
		Assert.Equal(string.Format(BBLocalization.Get("popup_content_energy_refill"), 5), ((StandardPopupDataModel)popup.StackItem.Model).message);
		popup.OnRightButton();
		UnityEngine.Engine.Run(2000, Settled(() => Gamer.BattleEnergy > 0), 2);

		Assert.Equal((SceneName.PvpMatchScene, 10, 2), (MVPStack.Instance.CurrentScene, Gamer.BattleEnergy, (int)server.Player(User)["asc"]));
		fight.OnClick();
		UnityEngine.Engine.Run(2000, () => MVPStack.Instance.CurrentScene == SceneName.PvpMatchingScene, 2);
		Assert.Equal(SceneName.PvpMatchingScene, MVPStack.Instance.CurrentScene);
	}

	[Fact]
	public void HeadToHeadFightsWantAGamerTagAndTheSecondAlsoASquadCommanderCoolingDown()
	{
		LogInToHome();
		UnityEngine.PlayerPrefs.DeleteAll();
		Gamer.PvpDecks = new GamerPvpDeck(new Dictionary<string, PvpDeck> { { "0", new PvpDeck { CharacterIds = new[] { 1, 2, 3 }, Cooldowns = new[] { 0, 0, 0 } } } });
		var h2h = new UnityEngine.GameObject("h2h").AddComponent<PvpMatchH2hController>();
		Func<string, UnityEngine.UI.Button> button = name => (UnityEngine.UI.Button)typeof(PvpFightButton).GetField("button", BindingFlags.Instance | BindingFlags.NonPublic)
			.GetValue(typeof(PvpMatchH2hController).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(h2h));
		var tag = (UnityEngine.UI.InputField)typeof(PvpMatchH2hController).GetField("activeModeGamerTag", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(h2h);
		h2h.Initialize(new PvpMatchSceneModel(Const.PvpMatchupType.H2H, Const.PvpBattleType.SQUAD, Const.PvpRankType.LP, null, 2));
		h2h.Show();

		// Active mode first: a tag needs more than three characters and a '#'.
		tag.text = "Rival";
		Assert.Equal((false, false), (button("fightButton1").interactable, button("fightButton2").interactable));
		tag.text = "Rival#9001";
		Assert.Equal((true, false), (button("fightButton1").interactable, button("fightButton2").interactable));
		Assert.Equal("Rival#9001", h2h.GetOpponent());

		// A commander cooling down in the arena squad lets the second fight (the cooldown refill) go too.
		Gamer.PvpDecks = new GamerPvpDeck(new Dictionary<string, PvpDeck> { { "0", new PvpDeck { CharacterIds = new[] { 1, 2, 3 }, Cooldowns = new[] { 0, 2, 0 } } } });
		h2h.Initialize(new PvpMatchSceneModel(Const.PvpMatchupType.H2H, Const.PvpBattleType.SQUAD, Const.PvpRankType.LP, null, 2));
		h2h.OnH2hSetPassiveMode();
		Assert.Equal((true, true), (button("fightButton1").interactable, button("fightButton2").interactable));
		Assert.Null(h2h.GetOpponent());
	}

	/// <summary>Plays the match's turns to the end as the player acting each turn, and gives the player's result.</summary>
	PvpResult Win(PvPSceneModel battle)
	{
		Act(battle, 1);
		Act(battle, 1);
		Assert.Equal(PvPSceneModel.PvPMessageType.NormalEnd, Act(battle, 1));
		return battle.BattleState.battleResult[Gamer.Id.ToString()];
	}

	/// <summary>
	/// Shows the results as PvPController.GoToPvpHome builds their model and the match scene pushes it;
	/// Next stays hidden until the results have played, as the popup's prefab holds it.
	/// </summary>
	PvpResultsPopupController ShowResults(PvPSceneModel battle, PvpResult result, Const.PvpBattleType battleType)
	{
		var model = new PvpResultsPopupModel(battle.BattleState.OpponentName, battle.BattleState.OpponentId, result, false, Const.PvpMatchupType.NONE, battleType, Const.PvpRankType.LP, null, null);
		var matchScene = new PvpMatchSceneModel(Const.PvpMatchupType.NONE, battleType, Const.PvpRankType.LP, null, ThriftMasterData.PvpLeague.CalcTier(result.ToLeague));
		matchScene.PvpResultModel = model;
		var next = Field<UnityEngine.GameObject>(null, "nextButton");
		MVPStack.Instance.Push(new Scene(SceneName.PvpMatchScene, matchScene), StackBehaviour.Replace);
		UnityEngine.Engine.Run(3000, () => next() != null, 2);
		Assert.Same(model, MVPStack.Instance.Peek().Model);
		Assert.Null(matchScene.PvpResultModel);
		next().SetActive(false);
		return UnityEngine.Object.FindObjectsOfType<PvpResultsPopupController>().Single();
	}

	/// <summary>A private field of the results popup (or of one of its parts) once the popup is there.</summary>
	static Func<T> Field<T>(object owner, string name)
	{
		return () =>
		{
			object target = owner ?? UnityEngine.Object.FindObjectsOfType<PvpResultsPopupController>().FirstOrDefault();
			return target == null ? default(T) : (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
		};
	}
}
