using System.Linq;
using System.Reflection;
using BridaFen.Common;
using BridaFen.MVP;
using BridaFen.Supernova.Client;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Raid bosses against the server stand-in's /raidboss/* routes: the list as the home's raid button
/// (RaidBossUIListController) opens it, claims from the list and the fight that ends on the
/// result screen.
/// </summary>
public class RaidBossTests : GameServerTest
{
	/// <summary>The bosses found, as RaidBossRefreshController asks for them (the reply's sync carries the raid event).</summary>
	void Refresh()
	{
		Assert.True(Request<SupernovaResponseData<RaidBossListResponse>>("/raidboss/list").Success);
	}

	RaidBossListSceneController OpenList()
	{
		LogInToHome();
		// The login's event status carries the live raid event, which the home's raid button needs.
		Assert.Equal(50, EventStatus.GetCurrentRaidEvent().Id);
		// The home's refresher asks for the bosses found as the home is loaded.
		Engine.Run(2000, Settled(() => SuperNovaModelManager.Instance.Get<RaidBossSync>() != null), 2);
		Object.FindObjectOfType<RaidBossUIListController>().OnClick();
		Engine.Run(2000, () => Object.FindObjectOfType<RaidBossListSceneController>() != null, 2);
		Engine.Run(5);
		return Object.FindObjectOfType<RaidBossListSceneController>();
	}

	static T Field<T>(object owner, string name)
	{
		return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
	}

	[Fact]
	public void TheRaidButtonListsTheFoundBossesLiveOnesFirst()
	{
		var list = OpenList();
		Assert.Equal("RaidBossListScene", Engine.LoadedScenes.Last());
		Assert.Equal(50, EventStatus.GetCurrentRaidEvent().Id);

		var rows = Field<System.Collections.Generic.List<RaidBossInstance>>(list, "raidBossList");
		Assert.Equal(new[] { "rb2", "rb1", "rb3" }, rows.Select(r => r.Id).ToArray());
		Assert.Equal(new[] { RaidBossStatus.ALIVE, RaidBossStatus.DEFEATED, RaidBossStatus.EXPIRED }, rows.Select(r => r.Status).ToArray());
		Assert.Equal(3, ((RaidBossListDataSource)Field<UITableView>(list, "_tableView").DataSource).NumberOfCells);
		// One boss waits for its rewards and one has escaped.
		Assert.True(Field<BBButton>(list, "_rewardAllButton").interactable);
		Assert.True(Field<BBButton>(list, "_removeAllButton").interactable);
	}

	[Fact]
	public void ClaimAllTakesTheDefeatedBossesRewardsAndTheServerDropsIt()
	{
		var list = OpenList();
		int potions = SuperNovaModelManager.Instance.Get<Gamer>().ItemBalance(1);
		list.OnRewardAllClick();
		Engine.Run(2000, () => Engine.LoadedScenes.Contains("RaidBossRewardsPopupScene"), 2);

		Assert.Contains("RaidBossRewardsPopupScene", Engine.LoadedScenes);
		var rewards = Object.FindObjectOfType<RaidBossRewardsPopupController>();
		Assert.NotNull(rewards);
		// rb1's scout, finisher, attacker and mvp: the finisher's 3 potions, the mvp's recruit and
		// the roles' event points (100 x (0.2 + 1 + 0.3 + 0.5)).
		var gamer = SuperNovaModelManager.Instance.Get<Gamer>();
		Assert.Equal(potions + 3, gamer.Items["1"].Quantity);
		Assert.Equal(1, gamer.Characters["1"].CharacterId);
		Assert.Equal(200, gamer.GetGamerEvent(50).Score);
		// The server keeps the bosses not taken.
		Refresh();
		Assert.Equal(new[] { "rb2", "rb3" }, SuperNovaModelManager.Instance.Get<RaidBossSync>().RaidBossList.Keys.ToArray());
	}

	[Fact]
	public void RemoveAllDropsTheEscapedBossesWithoutRewards()
	{
		var list = OpenList();
		list.OnRemoveAllClick();
		Engine.Run(2000, Settled(() => !SuperNovaModelManager.Instance.Get<RaidBossSync>().RaidBossList.ContainsKey("rb3")), 2);

		Assert.Equal(new[] { "rb1", "rb2" }, SuperNovaModelManager.Instance.Get<RaidBossSync>().RaidBossList.Keys.OrderBy(k => k).ToArray());
		Assert.DoesNotContain("RaidBossRewardsPopupScene", Engine.LoadedScenes);
		Refresh();
		Assert.Equal(new[] { "rb1", "rb2" }, SuperNovaModelManager.Instance.Get<RaidBossSync>().RaidBossList.Keys.ToArray());
	}

	/// <summary>
	/// The battle scene as RaidBossPreBattleSceneController's start pushes it, for the boss at one
	/// energy; RaidBossBattleController asks /raidboss/startBattle itself.
	/// </summary>
	RaidBossSceneModel StartFight(string bossId)
	{
		LogInToHome();
		Refresh();
		var raid = new RaidBossSceneModel();
		raid.RaidBossInstanceInfo = new RaidBossSceneModel.RaidBossInfo(1) { RaidBossInstanceId = bossId, EnergyUsed = 1 };
		MVPStack.Instance.Push(new Scene(SceneName.BattleScene, new BattleSceneModel(raid)), StackBehaviour.ReplaceAll);
		Engine.Run(3000, () => raid.BattleInitialized(), 2);
		Assert.True(raid.BattleInitialized());
		return raid;
	}

	/// <summary>Runs frames until the scene loads; the cut-ins on the way are tapped to their end.</summary>
	static void RunUntilLoaded(string scene)
	{
		Engine.Run(3000, () =>
		{
			foreach (var cutin in Object.FindObjectsOfType<EventCutinPopupController>())
				cutin.OnNext();
			return Engine.LoadedScenes.Contains(scene);
		}, 2);
		Assert.Contains(scene, Engine.LoadedScenes);
	}

	[Fact]
	public void AFightThatTakesTheBossesLastHpEndsOnTheResultScreenWhichClaimsIt()
	{
		var raid = StartFight("rb2");
		Assert.Equal(2, SuperNovaModelManager.Instance.Get<Gamer>().RaidBossEnergy);
		var boss = raid.GetBattleCharacters(Const.Team.Enemy)[0];
		Assert.True(boss.IsRaidBoss);
		Assert.Equal(60, boss.HPCurrent);
		Assert.Equal(500, boss.hpMax);

		BattleTests.WaitForInput();
		// The boss's art came from the CDN: its controller reference has taken the skin changes.
		Assert.Contains(Object.FindObjectsOfType<RaidBossBattleUnit>(), unit => unit.rbCharController?.onSkinChangeCb.Target is RaidBossCharacterControllerReference);
		// The commanders' buff icons have their library, loaded from the CDN as BuffIconProxy asks.
		Assert.Contains(Object.FindObjectsOfType<SpriteLibrary>(), library => library.name.StartsWith("bufficonlibrary_ab"));
		BattleTests.TapCommandersUntilTheEnd(raid);
		Assert.Equal(BattleBaseModel.BattleProgress.PlayerWin, raid.GetBattleProgress());

		// The result screen of a defeated boss claims it at once and shows the rewards; the battle's
		// hidden commanders, destroyed with its scene, wake no more.
		var errors = new System.Collections.Generic.List<string>();
		Application.LogCallback capture = (text, stack, type) => errors.Add(text);
		Application.logMessageReceived += capture;
		RunUntilLoaded("RaidBossRewardsPopupScene");
		Application.logMessageReceived -= capture;
		Assert.DoesNotContain(errors, e => e.Contains("BattleCommanderComponent.Awake"));
		// Nor does its lose text, whose scene key is "" until the end reason sets it, look up a null key.
		Assert.DoesNotContain(errors, e => e.Contains("ArgumentNullException"));
		Assert.Contains("RaidBossResultScene", Engine.LoadedScenes);
		// The result screen shows the boss with the hp it has left.
		Assert.Equal(0f, Field<RaidBossCharacterProxy>(Object.FindObjectOfType<RaidBossLoader>(), "characterProxy").GetCurrentRaidBossHpPercent());
		// Its chest, once tapped, opens on the rewards of the roles the player earned (scout, finisher, attacker, mvp).
		var chest = Object.FindObjectOfType<RaidBossRewardsAnimationController>();
		Engine.Run(200, () => { chest.OnChestClick(); return Field<UITableView>(chest, "tableView").DataSource != null; }, 2);
		Assert.Equal(7, Field<UITableView>(chest, "tableView").DataSource.NumberOfCells);
		Refresh();
		Assert.Equal(new[] { "rb1", "rb3" }, SuperNovaModelManager.Instance.Get<RaidBossSync>().RaidBossList.Keys.ToArray());
	}

	static SupernovaResponseData<RaidBossServerModels.RaidBossBattleInitResponse> Start(string bossId, int energy)
	{
		SupernovaResponseData<RaidBossServerModels.RaidBossBattleInitResponse> reply = null;
		RaidBossBattleController.CallRaidBossStartBattle(
			new RaidBossServerModels.RaidBossBattleInitRequest { RaidBossInstanceId = bossId, BattleEnergy = energy }, r => reply = r);
		// A refusal answers the caller nothing and shows BBRequest's error popup instead.
		Engine.Run(2000, () => reply != null || Engine.LoadedScenes.Last() == "StandardPopupScene", 2);
		return reply;
	}

	[Fact]
	public void AFightPaysItsEnergyAndOneBeyondTheEnergyLeftIsRefused()
	{
		LogInToHome();
		Refresh();
		Assert.True(Start("rb2", 3).Success);
		Assert.Equal(0, SuperNovaModelManager.Instance.Get<Gamer>().RaidBossEnergy);
		// The refusal goes to BBRequest's error popup, not to the caller.
		Assert.Null(Start("rb2", 1));
		Assert.Equal("StandardPopupScene", Engine.LoadedScenes.Last());
	}

	[Fact]
	public void ABossAlreadyDefeatedAnswersItsEndReasonAndTakesNoEnergy()
	{
		LogInToHome();
		Refresh();
		var reply = Start("rb1", 1);
		Assert.True(reply.Success);
		Assert.Equal("defeated_by_other_player", reply.Result.endReason);
		Assert.Equal(RaidBossStatus.DEFEATED, reply.Result.RaidBossInstance.Status);
		Assert.Null(reply.Result.player);
		Assert.True(Start("rb2", 3).Success);
	}

	[Fact]
	public void RaidEndReasonsDecideTheWinnerWhateverTheEndResult()
	{
		LogInToHome();
		var raid = new RaidBossSceneModel { playerTeamName = "player", opponentTeamName = "enemy" };
		raid.SetBattleActionResponse(new BattleActionResponse { battleEnd = true, endResult = "enemy", endReason = "defeated_by_other_player" });
		Assert.Equal(BattleBaseModel.BattleProgress.PlayerWin, raid.GetBattleProgress());
		raid.SetBattleActionResponse(new BattleActionResponse { battleEnd = true, endResult = "player", endReason = "out_of_turns" });
		Assert.Equal(BattleBaseModel.BattleProgress.OpponentWin, raid.GetBattleProgress());
	}

	static string User
	{
		get { return SELLEVAN.LCDSDK.GetAccessToken().Substring("lcd-local.".Length).Split('.')[0]; }
	}

	static Gamer Gamer
	{
		get { return SuperNovaModelManager.Instance.Get<Gamer>(); }
	}

	/// <summary>The pre-battle screen of a boss, as the list's attack button opens it; the new player's three raid squads each have a leader.</summary>
	RaidBossPreBattleSceneController OpenPreBattle(string bossId)
	{
		OpenList();
		// The boss's cell's attack button.
		Object.FindObjectsOfType<RaidBossListItem>().Single(cell => Field<RaidBossInstance>(cell, "rbInstance")?.Id == bossId).OnAttack();
		Engine.Run(2000, () => Object.FindObjectOfType<RaidBossPreBattleSceneController>() != null, 2);
		Engine.Run(5);
		return Object.FindObjectOfType<RaidBossPreBattleSceneController>();
	}

	[Fact]
	public void TheListsAttackOpensThePreBattleWhoseSecondFightPaysTwoEnergyAndStartsTheBattle()
	{
		var preBattle = OpenPreBattle("rb2");
		Assert.Equal(SceneName.RaidBossPreBattleScene, MVPStack.Instance.CurrentScene);
		Assert.True(Field<bool>(preBattle, "isDeckReady"));
		preBattle.OnFight2();
		Engine.Run(2000, () => MVPStack.Instance.CurrentScene == SceneName.BattleScene, 2);

		Assert.Equal(SceneName.BattleScene, MVPStack.Instance.CurrentScene);
		var raid = (RaidBossSceneModel)((BattleSceneModel)MVPStack.Instance.Peek().Model).battleModel;
		Assert.Equal(("rb2", 2), (raid.RaidBossInstanceInfo.RaidBossInstanceId, raid.RaidBossInstanceInfo.EnergyUsed));
		Assert.Equal(1, Gamer.RaidBossEnergy);
		Assert.Equal(1, (int)server.Player(User)["gamer"]["raidBossEnergy"]);
	}

	[Fact]
	public void WithoutEnergyTheFightOffersTheRefillWhichPaysPremiumCurrencyAndLeavesTheChoiceToThePlayer()
	{
		// The third fight spends all the energy; the battle, forfeited, ends on the result screen, whose fight goes back to the pre-battle.
		OpenPreBattle("rb2").OnFight3();
		Engine.Run(3000, () => Object.FindObjectOfType<BattleSceneController>() != null, 2);
		BattleTests.WaitForInput();
		Object.FindObjectOfType<BattleSceneController>().forfeitController.OnForfeitClicked();
		RunUntilLoaded("RaidBossResultScene");
		Object.FindObjectOfType<RaidBossResultSceneController>().OnFight();
		Engine.Run(2000, () => MVPStack.Instance.CurrentScene == SceneName.RaidBossPreBattleScene && Object.FindObjectOfType<RaidBossPreBattleSceneController>() != null, 2);
		var preBattle = Object.FindObjectOfType<RaidBossPreBattleSceneController>();
		Assert.Equal(0, Gamer.RaidBossEnergy);
		BuyPremium(12);
		preBattle.OnFight1();
		var stack = MVPStack.Instance;
		System.Func<BridaFen.SceneTransitionManager.StandardPopupController> popup = () =>
			Object.FindObjectsOfType<BridaFen.SceneTransitionManager.StandardPopupController>().FirstOrDefault(v => v.StackItem == stack.Peek());
		Engine.Run(2000, () => popup() != null, 2);
		popup().OnRightButton();
		// The refill starts no fight: the screen takes taps again once it is paid.
		Engine.Run(2000, () => !Field<bool>(preBattle, "_startingStage"), 2);

		Assert.Equal(3, Gamer.RaidBossEnergy);
		Assert.Equal(2, (int)server.Player(User)["asc"]);
		Assert.Equal(SceneName.RaidBossPreBattleScene, MVPStack.Instance.CurrentScene);
		preBattle.OnFight3();
		Engine.Run(2000, () => MVPStack.Instance.CurrentScene == SceneName.BattleScene, 2);
		Assert.Equal(0, (int)server.Player(User)["gamer"]["raidBossEnergy"]);
	}

	[Fact]
	public void ABossThatEscapedWhileThePreBattleWasOpenIsRefusedWithoutEnergyAndItsPopupGoesBackToTheList()
	{
		var preBattle = OpenPreBattle("rb2");
		// The boss's time limit (master TimeLimitInMin, an hour) passes.
		server.MoveClock(System.TimeSpan.FromHours(1));
		preBattle.OnFight1();
		var stack = MVPStack.Instance;
		System.Func<BridaFen.SceneTransitionManager.StandardPopupController> popup = () =>
			Object.FindObjectsOfType<BridaFen.SceneTransitionManager.StandardPopupController>().FirstOrDefault(v => v.StackItem == stack.Peek());
		Engine.Run(2000, () => popup() != null, 2);
		Assert.Equal(BBLocalization.Get("rb_start_battle_error_expired"), ((StandardPopupDataModel)stack.Peek().Model).message);
		popup().OnRightButton();
		Engine.Run(2000, () => stack.CurrentScene == SceneName.RaidBossListScene, 2);

		Assert.Equal(SceneName.RaidBossListScene, stack.CurrentScene);
		Assert.Equal(3, (int)server.Player(User)["gamer"]["raidBossEnergy"]);
	}
}
