using System;
using System.Linq;
using BridaFen.Common;
using BridaFen.MVP;
using BridaFen.Supernova.Client;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// A logged-in player, state the player's on the server; Post sends a body as the game's callers
/// do and runs frames until the answer (or the error popup) has come.
/// </summary>
public abstract class RosterTest : GameServerTest
{
	protected JObject state;

	/// <summary>The new player logs in: state is the player's on the server.</summary>
	protected void LogInAsTheNewPlayer()
	{
		LogInToHome();
		state = (JObject)server.Player(SELLEVAN.LCDSDK.CurrentUser.userId.ToString())["gamer"];
	}

	/// <summary>
	/// The new player logs in and claims the inbox's gifts: commander 101 (level 1 of 5) joins the
	/// squad's three; state is the player's on the server.
	/// </summary>
	protected void LogInAndClaimTheGifts()
	{
		LogInAsTheNewPlayer();
		ClaimTheGifts();
	}

	protected static Gamer Gamer
	{
		get { return SuperNovaModelManager.Instance.Get<Gamer>(); }
	}

	protected T Post<T>(string path, string body) where T : class
	{
		T result = null;
		var stack = Singleton<MVPStack>.Instance;
		int depth = stack.Depth;
		Singleton<BBRequest>.Instance.Post<T>(path, body, r => result = r);
		Engine.Run(2000, () => result != null || (stack.Depth > depth && !stack.IsLoading), 2);
		if (result == null)
		{
			// A refusal shows the error popup: it is closed as the player would.
			stack.Pop();
			Engine.Run(500, () => stack.Depth == depth && !stack.IsLoading, 2);
		}
		return result;
	}
}

public class CommanderTests : RosterTest
{
	static RosterCommanderInitializer Cell(int characterId)
	{
		return UnityEngine.Object.FindObjectsOfType<RosterCommanderInitializer>().Single(c => c.GetCharacter() != null && c.GetCharacter().Id == characterId);
	}

	/// <summary>The details scene that a tap on the commander's cell (roster or collection) opens.</summary>
	static CommanderDetailSceneController TapForDetails(int characterId)
	{
		Cell(characterId).SelectCharacter();
		return TopView<CommanderDetailSceneController>();
	}

	/// <summary>The roster as SceneRouter opens it, then the commander's cell tapped.</summary>
	internal static CommanderDetailSceneController OpenDetailsFromRoster(int characterId)
	{
		SceneRouter.ToRosterSelectionScene();
		TopView<RosterSelectionSceneController>();
		return TapForDetails(characterId);
	}

	static CommanderDetailModel DetailModel(CommanderDetailSceneController details)
	{
		return (CommanderDetailModel)details.StackItem.Model;
	}

	/// <summary>A short press of the details screen's train button.</summary>
	internal static void TrainOnce(CommanderDetailSceneController details)
	{
		var train = details.levelupController.GetComponentInChildren<LongPressButton>();
		Engine.Run(100, () => Time.time > Const.ClickRestrictTime, 2);
		train.OnPointerDown(null);
		train.OnPointerUp(null);
	}

	/// <summary>The details screen's train button held: it counts up the levels from 1 to the cap (5 unboosted), sent at its release.</summary>
	internal static void TrainToTheCap(CommanderDetailSceneController details, int cap = 5)
	{
		var train = details.levelupController.GetComponentInChildren<LongPressButton>();
		Engine.Run(100, () => Time.time > Const.ClickRestrictTime, 2);
		train.OnPointerDown(null);
		Engine.Run(2000, () => (int)CampaignTests.Get(details.levelupController, "levelUpCount") == cap - 1, 2);
		train.OnPointerUp(null);
		Engine.Run(2000, Settled(() => DetailModel(details).CurrentCharacter.Level == cap), 2);
	}

	/// <summary>
	/// The new player's commander 4 (MaxAsc 0, no evolution) trained to its cap on the details
	/// screen, then absolved there for its EvolveSoulId 7.
	/// </summary>
	static CommanderDetailSceneController AbsolveCommander4()
	{
		var details = OpenDetailsFromRoster(4);
		TrainToTheCap(details);
		details.evolveController.OnAbsolveEvolveClick();
		TopView<BridaFen.SceneTransitionManager.StandardPopupController>().OnRightButton();
		// The reply patches the store on the request's thread: the frames run until the soul is whole.
		Engine.Run(3000, Settled(() => Gamer.Characters["4"].Absolved && Gamer.Souls.Values.Any(soul => soul.Id == 7)), 2);
		return details;
	}

	/// <summary>
	/// The inbox's pact ticket spent on gacha 1's ticket pact, as SceneRouter.ToGachaScene opens it:
	/// its pool is commander 101 alone, drawn twice; then home.
	/// </summary>
	static void SpinTheTicketPact()
	{
		SceneRouter.ToGachaScene(1);
		var gacha = TopView<GachaSceneController>();
		gacha.OnItemSelected(((GachaSceneModel)gacha.StackItem.Model).Gacha.GachaOffers.First(o => o.Id == 12));
		TopView<EventCutinPopupController>();
		Engine.Run(2000, Settled(() => true), 2);
		SceneRouter.ReturnToHomeScene();
		Engine.Run(3000, () => Engine.LoadedScenes.Last() == "HomeScene" && !Singleton<MVPStack>.Instance.IsLoading, 2);
	}

	[Fact]
	public void TappingACommanderOnTheRosterOpensItsDetailsWhereTrainTrainsOneLevel()
	{
		LogInAndClaimTheGifts();
		var details = OpenDetailsFromRoster(101);
		Assert.Equal(5, DetailModel(details).CurrentCharacterMaxTrainableLevel);
		TrainOnce(details);
		Engine.Run(2000, Settled(() => Gamer.Characters["101"].GetStats().Level == 2), 2);
		Assert.Equal(2, Gamer.Characters["101"].GetStats().Level);
		Assert.Equal(4800, Gamer.Gold);
		Assert.Equal(4800, (int)state["gold"]);
	}

	[Fact]
	public void EvolvingOnTheDetailsScreenPutsTheEvolutionInTheCommandersPlace()
	{
		// The ticket pact's 101 ascends the inbox's 101 to its MaxAsc 1; trained to its cap, it evolves into 102.
		LogInAndClaimTheGifts();
		SpinTheTicketPact();
		var details = OpenDetailsFromRoster(101);
		TrainToTheCap(details);
		details.evolveController.OnAbsolveEvolveClick();
		TopView<BridaFen.SceneTransitionManager.StandardPopupController>().OnRightButton();
		Engine.Run(3000, Settled(() => DetailModel(details).CurrentCharacter.Id == 102), 2);
		Assert.Equal(102, DetailModel(details).CurrentCharacter.Id);
		Assert.False(Gamer.Characters.ContainsKey("101"));
		Assert.Equal(102, Gamer.Characters["102"].CharacterId);
		Assert.Null(state["characters"]["101"]);
	}

	[Fact]
	public void AbsolvingACommanderThatDoesNotEvolveOnTheDetailsScreenGrantsItsSoul()
	{
		// 4 evolves into nothing: at full ascension and max level its one button absolves.
		LogInAsTheNewPlayer();
		var details = AbsolveCommander4();
		Assert.True(DetailModel(details).CurrentCharacter.IsAbsolved);
		Assert.Contains(Gamer.Souls.Values, soul => soul.Id == 7 && soul.EquippedBy == 0);
		Assert.True((bool)state["characters"]["4"]["absolved"]);
		// The training's 2000 gold.
		Assert.Equal(3000, Gamer.Gold);
	}

	[Fact]
	public void DismissingOnTheDetailsScreenPaysTheCommandersGoldAndGoesBackToTheRoster()
	{
		LogInAndClaimTheGifts();
		var details = OpenDetailsFromRoster(101);
		details.OnDismissClick();
		TopView<BridaFen.SceneTransitionManager.StandardPopupController>().OnRightButton();
		Engine.Run(2000, Settled(() => !Gamer.Characters.ContainsKey("101")), 2);
		// The result popup's Ok leaves the details of the commander that is gone.
		TopView<BridaFen.SceneTransitionManager.StandardPopupController>().OnRightButton();
		TopView<RosterSelectionSceneController>();
		Assert.Equal(5100, Gamer.Gold);
		Assert.Equal(5100, (int)state["gold"]);
		Assert.Null(state["characters"]["101"]);
	}

	[Fact]
	public void ACommanderInASquadIsNotDismissedFromTheDetailsScreen()
	{
		// The new player's commander 4 leads the first squad.
		LogInToHome();
		var details = OpenDetailsFromRoster(4);
		var stack = Singleton<MVPStack>.Instance;
		int depth = stack.Depth;
		details.OnDismissClick();
		// Only an Ok, saying why.
		TopView<BridaFen.SceneTransitionManager.StandardPopupController>().OnRightButton();
		Engine.Run(500, () => stack.Depth == depth && !stack.IsLoading, 2);
		Assert.True(Gamer.Characters.ContainsKey("4"));
		Assert.NotNull(server.Player(SELLEVAN.LCDSDK.CurrentUser.userId.ToString())["gamer"]["characters"]["4"]);
	}

	/// <summary>The roster as the squad screen's roster button opens it: multi-dismiss allowed.</summary>
	static RosterMultiSellController OpenRosterFromSquads()
	{
		SceneRouter.ToCommanderScene();
		var squads = TopView<SquadSceneController>();
		squads.OnRosterClick();
		var roster = TopView<RosterSelectionSceneController>();
		Engine.Run(5, null, 2);
		return roster.GetComponent<RosterMultiSellController>();
	}

	[Fact]
	public void MultiDismissOnTheRosterSellsThePickedCommandersForTheirSum()
	{
		// The inbox's 101 (100 gold) and region 1's commander 3 (50 gold) are in no squad.
		LogInAndClaimTheGifts();
		CampaignServerTests.ClearRegion1();
		var multiSell = OpenRosterFromSquads();
		multiSell.ToggleMultiSelect();
		Cell(101).GetComponent<SelectItem>().IsSelected = true;
		Cell(3).GetComponent<SelectItem>().IsSelected = true;
		multiSell.SellSelected();
		TopView<BridaFen.SceneTransitionManager.StandardPopupController>().OnRightButton();
		Engine.Run(2000, Settled(() => Gamer.Characters.Count == 3), 2);
		Assert.Equal(5150, Gamer.Gold);
		Assert.Equal(5150, (int)state["gold"]);
		Assert.Equal(new[] { "4", "5", "6" }, ((JObject)state["characters"]).Properties().Select(p => p.Name).OrderBy(k => k));
	}

	[Fact]
	public void ACommanderInASquadCannotBePickedForTheMultiDismiss()
	{
		// The inbox's commander 101 is free; the new player's 4 leads the first squad.
		LogInAndClaimTheGifts();
		OpenRosterFromSquads().ToggleMultiSelect();
		Assert.True(Cell(101).GetComponent<SelectItem>().Interactable);
		Assert.False(Cell(4).GetComponent<SelectItem>().Interactable);
	}

	/// <summary>The collection as the roster's collection button opens it, then the commander's cell tapped.</summary>
	static CommanderDetailSceneController OpenDetailsFromCollection(int characterId)
	{
		SceneRouter.ToCharacterCollection();
		TopView<CollectionSceneController>();
		return TapForDetails(characterId);
	}

	[Fact]
	public void AStoredCommanderLeavesTheRosterForGoldAndComesBackToIt()
	{
		// The inbox's 101 and region 1's commander 3 fill the new player's five slots.
		LogInAndClaimTheGifts();
		CampaignServerTests.ClearRegion1();
		var details = OpenDetailsFromCollection(101);
		Assert.IsType<StorageDetailSceneModel>(details.StackItem.Model);
		details.OnStoreClicked();
		TopView<BridaFen.SceneTransitionManager.StandardPopupController>().OnRightButton();
		Engine.Run(2000, Settled(() => !Gamer.Characters.ContainsKey("101") && SuperNovaModelManager.Instance.Get<GamerCharacterStorage>().GetCharacter(101) != null), 2);
		Assert.Equal(4000, Gamer.Gold);
		Assert.NotNull(SuperNovaModelManager.Instance.Get<GamerCharacterStorage>().GetCharacter(101));
		Assert.Equal(4000, (int)state["gold"]);

		details.OnRetreieveClicked();
		TopView<BridaFen.SceneTransitionManager.StandardPopupController>().OnRightButton();
		Engine.Run(2000, Settled(() => Gamer.Characters.ContainsKey("101") && SuperNovaModelManager.Instance.Get<GamerCharacterStorage>().GetCharacter(101) == null), 2);
		Assert.Equal(0, Gamer.Characters["101"].Ascension);
		Assert.Null(SuperNovaModelManager.Instance.Get<GamerCharacterStorage>().GetCharacter(101));
		Assert.NotNull(state["characters"]["101"]);
	}

	[Fact]
	public void AStoreAnsweredAfterTheDetailsMovedOnReplacesTheStoredCommandersEntry()
	{
		LogInAndClaimTheGifts();
		CampaignServerTests.ClearRegion1();
		var details = OpenDetailsFromCollection(101);
		var model = DetailModel(details);
		var before = model.CharacterList.Single(c => c.Id == 101);
		details.OnStoreClicked();
		TopView<BridaFen.SceneTransitionManager.StandardPopupController>().OnRightButton();
		// The player swipes on to another commander before the reply comes.
		var other = model.CharacterList.First(c => c.Id != 101);
		model.ChangeCurrentCharacterTo(other);
		var errors = new System.Collections.Generic.List<string>();
		Application.LogCallback capture = (text, stack, type) => errors.Add(text);
		Application.logMessageReceived += capture;
		Engine.Run(2000, Settled(() => SuperNovaModelManager.Instance.Get<GamerCharacterStorage>().GetCharacter(101) != null), 2);
		Application.logMessageReceived -= capture;

		// The stored commander's entry takes its stored copy; the one on screen stays as it was.
		Assert.DoesNotContain(errors, e => e.Contains("NullReferenceException"));
		Assert.NotSame(before, model.CharacterList.Single(c => c.Id == 101));
		Assert.Same(other, model.CurrentCharacter);
	}

	[Fact]
	public void StoringIsRefusedWhileTheRosterHasFreeSlots()
	{
		// Four commanders in the five slots.
		LogInAndClaimTheGifts();
		var stack = Singleton<MVPStack>.Instance;
		var details = OpenDetailsFromCollection(101);
		int depth = stack.Depth;
		details.OnStoreClicked();
		// Only an Ok: the slots are not all filled.
		TopView<BridaFen.SceneTransitionManager.StandardPopupController>().OnRightButton();
		Engine.Run(500, () => stack.Depth == depth && !stack.IsLoading, 2);
		Assert.True(Gamer.Characters.ContainsKey("101"));
		Assert.NotNull(state["characters"]["101"]);
		Assert.Equal(5000, (int)state["gold"]);
	}

	[Fact]
	public void TheCollectionMarksTheCommandersEverOwned()
	{
		// The inbox's 101, dismissed on its details screen, was owned once; the new player's 4 is owned still.
		LogInAndClaimTheGifts();
		OpenDetailsFromRoster(101).OnDismissClick();
		TopView<BridaFen.SceneTransitionManager.StandardPopupController>().OnRightButton();
		Engine.Run(2000, Settled(() => !Gamer.Characters.ContainsKey("101")), 2);
		TopView<BridaFen.SceneTransitionManager.StandardPopupController>().OnRightButton();
		SceneRouter.ToCharacterCollection();
		TopView<CollectionSceneController>();
		var collection = (CollectionModel)Singleton<MVPStack>.Instance.Peek().Model;
		Assert.Equal((Const.CharacterCollectionState)1, collection.GetCollectionState(4));
		Assert.Equal((Const.CharacterCollectionState)1, collection.GetCollectionState(101));
		Assert.True(collection.IsCurrentlyOwned(4));
		Assert.False(collection.IsCurrentlyOwned(101));
	}

	[Fact]
	public void MaxLevelBoostOnTheDetailsScreenSpendsTheChosenMaterialOnTheCommandersLevelCap()
	{
		// Region 1's commander 3, in no squad, is the material for the inbox's 101.
		LogInAndClaimTheGifts();
		CampaignServerTests.ClearRegion1();
		SceneRouter.ToRosterSelectionScene();
		// Five of five: the roster first offers its expansion, cancelled.
		TopView<BridaFen.SceneTransitionManager.StandardPopupController>().OnLeftButton();
		TopView<RosterSelectionSceneController>();
		var details = TapForDetails(101);
		details.levelupController.OnMaxLevelBoostClick();
		var choice = TopView<RosterSelectionSceneController>();
		Assert.Equal(RosterTableViewModel.RosterSelectionMode.MaxLevelBoost, ((RosterTableViewModel)choice.StackItem.Model).Mode);
		// The base is no material for itself, nor is the squad's commander 4, which the boost refuses.
		Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<RosterCommanderInitializer>(), c => c.GetCharacter() != null && new[] { 101, 4 }.Contains(c.GetCharacter().Id));

		Cell(3).SelectCharacter();
		var popup = TopView<MaxLevelBoostPopupController>();
		Assert.Equal(1, ((MaxLevelBoostPopupModel)popup.StackItem.Model).NewMaxLevelBoost);
		popup.OnRightButton();
		// Back on 101's details, the boost's cutin plays over them: a tap closes it.
		TopView<EventCutinPopupController>().OnNext();
		Engine.Run(2000, () => Singleton<MVPStack>.Instance.Peek() == details.StackItem && !Singleton<MVPStack>.Instance.IsLoading, 2);
		// Commander 3 (rarity 1, no ascension) is spent whole for one level over 101's cap.
		Assert.Same(details.StackItem, Singleton<MVPStack>.Instance.Peek());
		Assert.Equal(1, Gamer.Characters["101"].MaxBoostedLevel);
		Assert.False(Gamer.Characters.ContainsKey("3"));
		Assert.Equal(1, (int)state["characters"]["101"]["maxBoostedLevel"]);
		// On the details shown again, the train button held reaches the boosted cap, level 6.
		TrainToTheCap(TopView<CommanderDetailSceneController>(), 6);
		Assert.Equal(6, Gamer.Characters["101"].GetStats().Level);

		// A second clear of stage 102 persuades commander 2, the material of a second boost: up to
		// the cap of a rarity-1 material (5 levels, MaxLevelBoost's level 10), it gains a level again.
		SceneRouter.ReturnToHomeScene();
		Engine.Run(3000, () => Engine.LoadedScenes.Last() == "HomeScene" && !Singleton<MVPStack>.Instance.IsLoading, 2);
		CampaignServerTests.ClearStage102(false);
		SceneRouter.ToRosterSelectionScene();
		TopView<RosterSelectionSceneController>();
		details = TapForDetails(101);
		details.levelupController.OnMaxLevelBoostClick();
		TopView<RosterSelectionSceneController>();
		Cell(2).SelectCharacter();
		popup = TopView<MaxLevelBoostPopupController>();
		Assert.Equal(2, ((MaxLevelBoostPopupModel)popup.StackItem.Model).NewMaxLevelBoost);
		popup.OnRightButton();
		TopView<EventCutinPopupController>().OnNext();
		Engine.Run(2000, Settled(() => Gamer.Characters["101"].MaxBoostedLevel == 2), 2);
		Assert.Equal(2, (int)state["characters"]["101"]["maxBoostedLevel"]);
		Assert.Equal(7, Gamer.Characters["101"].GetStats().LevelMax);
	}

	[Fact]
	public void VisitingAPlayerShowsTheCommandersOfTheirSquads()
	{
		// The new player's squad is 4, 5 and 6, 4 trained once; the arena squad is filled by the auto
		// button of the squad screen that the league's match screen edits, the inbox's 101 with them.
		LogInAndClaimTheGifts();
		TrainOnce(OpenDetailsFromRoster(4));
		Engine.Run(2000, Settled(() => Gamer.Characters["4"].GetStats().Level == 2), 2);
		SceneRouter.ToPvp(null);
		TopView<PvpListSceneController>().layout.transform.GetChild(1).GetComponent<PvpListCell>().OnItemClick();
		TopView<PvpMatchSceneController>().OnEditClick();
		TopView<SquadSceneController>().AutoSetDeck();
		Engine.Run(2000, Settled(() => state["pvpDecks"]["0"]["chars"].Values<int>().Any(id => id > 0)), 2);
		// As PvpResultsPopupController opens a visit, with the deck type to show.
		SceneRouter.ToVisitScene((long)state["id"], null, false, Const.DeckType.Normal);
		var model = (VisitSceneModel)TopView<VisitSceneController>().StackItem.Model;
		Assert.Equal(new[] { 4, 5, 6 }, model.MainCharacterStats.Select(c => c.Id));
		Assert.Equal(2, model.MainCharacterStats[0].Level);
		Assert.Equal(new[] { 4, 5, 6, 101 }, model.PvpCharacterStats.Select(c => c.Id).OrderBy(id => id));
	}

	[Fact]
	public void AutoEquipOnTheDetailsScreenFillsTheSlotsWithTheBestPiecesForThePickedStat()
	{
		// The inbox's souls 7 (10 HP), blade (gear 2, 20 attack) and ten swords (gear 1, 10 attack) unworn; its 101 has two empty slots.
		LogInAndClaimTheGifts();
		var details = OpenDetailsFromRoster(101);
		details.equipmentController.OnAutoEquip();
		var popup = TopView<AutoEquipPopupController>();
		popup.OnStatSelect((int)Const.Stats.Attack);
		popup.OnOk();
		// The reply patches the store on the request's thread: the frames run until both slots are whole.
		Engine.Run(2000, Settled(() => Gamer.Characters["101"].Equipments?.Count == 2), 2);

		// The blade and a sword, the souls' HP left unworn.
		string blade = Gamer.Characters["101"].Equipments["0"].UUID.ToString(), sword = Gamer.Characters["101"].Equipments["1"].UUID.ToString();
		Assert.Equal((2, 101), ((int)state["gear"][blade]["id"], (int)state["gear"][blade]["equippedBy"]));
		Assert.Equal((1, 101), ((int)state["gear"][sword]["id"], (int)state["gear"][sword]["equippedBy"]));
		Assert.All(state["souls"].Values(), soul => Assert.Equal(0, (int)soul["equippedBy"]));

		// The details screen's commander wears them: unequip-all takes them off.
		Assert.True(DetailModel(details).CurrentCharacter.HasEquipmentEquipped);
		details.equipmentController.OnUnequipAll();
		Engine.Run(2000, Settled(() => Gamer.Characters["101"].Equipments.Count == 0), 2);
		Assert.Equal(0, (int)state["gear"][blade]["equippedBy"]);
	}

	// A refused request ends in the force-restart popup, after which the client sends nothing
	// more: each refusal is the last request of its test.
	[Fact]
	public void TrainingPastTheMaxLevelIsRefused()
	{
		LogInAndClaimTheGifts();
		Assert.Null(Post<SupernovaResponseData<SyncResponse>>("/character/train", "{\"char_id\":101,\"level_count\":5}"));
		Assert.Equal(0, (int)state["characters"]["101"]["xp"]);
		Assert.Equal(0, Gamer.Characters["101"].Xp);
	}

	[Fact]
	public void TrainingBeyondTheGoldIsRefused()
	{
		// The new player's 4 and 5 trained to their cap (2000 gold each): the 1000 left don't pay 6's four levels.
		LogInAsTheNewPlayer();
		TrainToTheCap(OpenDetailsFromRoster(4));
		TrainToTheCap(OpenDetailsFromRoster(5));
		Assert.Null(Post<SupernovaResponseData<SyncResponse>>("/character/train", "{\"char_id\":6,\"level_count\":4}"));
		Assert.Equal(0, (int?)state["characters"]["6"]["xp"] ?? 0);
		Assert.Equal(1000, (int)state["gold"]);
	}

	[Fact]
	public void AbsolvingTwiceIsRefused()
	{
		LogInAsTheNewPlayer();
		AbsolveCommander4();
		Assert.Null(Post<SupernovaResponseData<AbsolveResponse>>("/character/absolve", "{\"char_id\":4}"));
		Assert.Single((JObject)state["souls"]);
	}

	[Fact]
	public void EvolvingBelowTheMaximumIsRefused()
	{
		LogInAndClaimTheGifts();
		Assert.Null(Post<SupernovaResponseData<EvolveResponse>>("/character/evolve", "{\"char_id\":101}"));
		Assert.NotNull(state["characters"]["101"]);
	}

	[Fact]
	public void DismissingACommanderInASquadIsRefused()
	{
		// The new player's commander 4 leads the first squad: the dismiss the details screen sends, past its own check.
		LogInAsTheNewPlayer();
		Assert.Null(Post<SupernovaResponseData<DismissResponse>>("/character/dismiss", "{\"char_ids\":[4]}"));
		Assert.NotNull(state["characters"]["4"]);
		Assert.Equal(5000, (int)state["gold"]);
	}

	[Fact]
	public void RetrievingIntoAFullRosterIsRefused()
	{
		// Five of five: the inbox's 101 stored from the collection, the ticket pact's 101 takes its slot.
		LogInAndClaimTheGifts();
		CampaignServerTests.ClearRegion1();
		OpenDetailsFromCollection(101).OnStoreClicked();
		TopView<BridaFen.SceneTransitionManager.StandardPopupController>().OnRightButton();
		Engine.Run(2000, Settled(() => !Gamer.Characters.ContainsKey("101")), 2);
		SpinTheTicketPact();
		Assert.Null(Post<SupernovaResponseData<SyncResponse>>("/character/retrieveCharacter", "{\"charId\":101}"));
		Assert.NotNull(server.Player(SELLEVAN.LCDSDK.CurrentUser.userId.ToString())["characterStorage"]["characters"]["101"]);
	}

}
