using UnityEngine;
using System.Linq;
using BridaFen.Common;
using BridaFen.MVP;
using BridaFen.Supernova.Client;
using Newtonsoft.Json.Linq;
using Xunit;

public class SquadSceneTests : RosterTest
{
	SquadSceneController OpenSquadScene()
	{
		var stack = Singleton<MVPStack>.Instance;
		SceneRouter.ToCommanderScene();
		Engine.Run(500, () => UnityEngine.Object.FindObjectOfType<SquadSceneController>() != null && !stack.IsLoading, 2);
		return UnityEngine.Object.FindObjectOfType<SquadSceneController>();
	}

	[Fact]
	public void TheAutoButtonFillsTheSquadsAndSavesThem()
	{
		// The new player's squad commanders 4-6 and the gifts' 101, the squads emptied.
		LogInAndClaimTheGifts();
		EmptyTheSquads();
		var controller = OpenSquadScene();
		// Before the auto-select tutorial step the squads are filled at once and saved.
		controller.AutoSetDeck();
		Engine.Run(2000, Settled(() => Gamer.Decks.IsCharacterInDeck(4)), 2);
		var saved = state["decks"].Children<JProperty>().SelectMany(d => d.Value["chars"].Values<int>()).Where(id => id > 0);
		Assert.Equal(new[] { 4, 5, 6, 101 }, saved.OrderBy(id => id));
		Assert.True(Gamer.Decks.IsCharacterInDeck(101));
	}

	[Fact]
	public void AFavoriteSavedFromTheSquadSceneLoadsBack()
	{
		// The new player's squad holds commanders 4-6.
		LogInToHome();
		OpenSquadScene();
		// As the squad scene's favorites button opens the presets: slot 0 saves the squads.
		var sceneModel = new SquadSceneModel { squadModel = SquadModel.FromGamer };
		var presets = new SquadPresetsSceneModel(sceneModel);
		bool done = false;
		presets.InitSquads(() => done = true);
		Engine.Run(2000, () => done, 2);
		done = false;
		presets.SaveSquad(0, () => done = true);
		Engine.Run(2000, () => done, 2);
		Assert.Equal(4, (int)server.Player(SELLEVAN.LCDSDK.CurrentUser.userId.ToString())["presets"]["0"]["squads"][0]["commanders"][0]["commanderDmId"]);
		// The squads are emptied, then the favorite brings them back.
		sceneModel.squadModel.Decks.RemoveAllCharactersFromDecks();
		string err;
		Assert.True(presets.LoadSquad(0, out err));
		Assert.True(sceneModel.squadModel.Decks.IsCharacterInDeck(4));
		Assert.True(sceneModel.squadModel.Decks.IsCharacterInDeck(5));
	}

	[Fact]
	public void AFavoriteSavedFromTheFavoritesShowsItsSquadsInItsDetails()
	{
		// The new player's squad holds commanders 4-6.
		LogInToHome();
		var controller = OpenSquadScene();
		controller.OnFavoritesClick();
		TopView<SquadPresetsSceneController>();
		// The table's first row (the prefab it instantiates from has no row set up).
		Engine.Run(2000, () => UnityEngine.Object.FindObjectsOfType<SquadPresetsCell>().Any(c => c.OnSave != null), 2);
		var cell = UnityEngine.Object.FindObjectsOfType<SquadPresetsCell>().Where(c => c.OnSave != null).OrderBy(c => c.transform.GetSiblingIndex()).First();
		cell.OnSaveButton();
		// A slot saved by an earlier run asks before it is overwritten.
		if (Singleton<MVPStack>.Instance.Peek().Model is StandardPopupDataModel)
		{
			TopView<BridaFen.SceneTransitionManager.StandardPopupController>().OnRightButton();
		}
		Engine.Run(2000, () => SquadPresetsSceneModel.Cells[0] != null, 2);

		cell.OnDetailsButton();
		var details = TopView<SquadPresetsDetailSceneController>();
		var squads = details.GetComponentsInChildren<SquadInitializer>(true).Where(q => q.Decks != null).ToArray();
		Assert.Equal(SquadPresetsSceneModel.Cells[0].DeckCount, squads.Length);
		Assert.True(squads[0].Decks.IsCharacterInDeck(4));
	}

	[Fact]
	public void ACommanderDroppedOnAnotherSquadsSlotSwapsPlaces()
	{
		// The new player's first squad holds commanders 4-6, the other two are empty.
		LogInAndClaimTheGifts();
		var controller = OpenSquadScene();
		// The scene's squads of five slots, as its prefab holds them, show the filled squads.
		var squads = controller.squadController.GetComponentsInChildren<SquadInitializer>(true);
		Engine.Run(2000, Settled(() => squads[0].commanderInitializers[0].CharacterStats != null), 2);
		var model = ((SquadSceneModel)Singleton<MVPStack>.Instance.Peek().Model).squadModel;
		var from = squads[0].commanderInitializers[0];
		var to = squads[1].commanderInitializers[1];
		int moved = from.CharacterStats.Id;
		// As DroppableSquadSlot takes the dragged commander, then DraggableSquadSlot the one it held.
		to.UpdateCharacter(from.CharacterStats, true);
		from.UpdateCharacter(null, true);
		Assert.Equal(moved, model.Decks.GetCharacterAtPos(1, 1));
		Assert.Equal(0, model.Decks.GetCharacterAtPos(0, 0));
		Assert.Equal(moved, squads[1].commanderInitializers[1].CharacterStats.Id);
		// Leaving the scene saves the squads as they now are.
		bool saved = false;
		controller.StartCoroutine(Saved(controller.squadController.SaveDecks(), () => saved = true));
		Engine.Run(2000, () => saved, 2);
		Assert.Equal(moved, (int)state["decks"]["1"]["chars"][1]);
	}

	static System.Collections.IEnumerator Saved(System.Collections.IEnumerator save, System.Action done)
	{
		yield return save;
		done();
	}
}

public class ResearchTests : RosterTest
{
	/// <summary>The new player plays through the tutorial, for which research opens, and opens the tree.</summary>
	void PlayToTheTree()
	{
		LogInToHome();
		PlayThroughTheTutorial();
		OpenTree();
	}

	/// <summary>The research tree as the research menu's tree button opens it.</summary>
	internal static ResearchTreeSceneController OpenTree()
	{
		SceneRouter.ToResearch();
		TopView<ResearchSceneController>().buttonContainer.GetComponentsInChildren<UIButton>().Single().SendMessage("OnClick");
		return TopView<ResearchTreeSceneController>();
	}

	static TreeCell Cell(int researchId)
	{
		return UnityEngine.Object.FindObjectsOfType<TreeCell>().Single(c => c.Research.Id == researchId);
	}

	/// <summary>The research's cell on the tree tapped until it is the chosen one tapped again, which opens its roster.</summary>
	static RosterSelectionSceneController RosterOf(int researchId)
	{
		Cell(researchId).OnClick();
		if (Singleton<MVPStack>.Instance.CurrentScene != SceneName.RosterSelectionScene)
		{
			Cell(researchId).OnClick();
		}
		return TopView<RosterSelectionSceneController>();
	}

	static void Pick(int characterId)
	{
		UnityEngine.Object.FindObjectsOfType<RosterCommanderInitializer>().Single(c => c.GetCharacter() != null && c.GetCharacter().Id == characterId).SelectCharacter();
	}

	/// <summary>The commander picked on the research's roster, confirmed in the popup: the roster goes back to the tree.</summary>
	static void Assign(int characterId, int researchId)
	{
		RosterOf(researchId);
		Pick(characterId);
		TopView<ResearchAssignPopupController>().OnAssignClick();
		TopView<ResearchTreeSceneController>();
		Engine.Run(2000, Settled(() => ThriftMasterData.Research.GetAssignedCommander(researchId) == characterId), 2);
	}

	[Fact]
	public void ACommanderAssignedToAResearchWorksOnIt()
	{
		PlayToTheTree();
		// The new player's commander 4.
		Assign(4, 1);
		Assert.Equal(4, ThriftMasterData.Research.GetAssignedCommander(1));
		var roster = RosterOf(1);
		Assert.Equal(4, ((ResearchAssignTableViewModel)roster.StackItem.Model).AssignedCharacter.Id);
		// Picked again for the same research there is nothing to confirm.
		int depth = Singleton<MVPStack>.Instance.Depth;
		Pick(4);
		Engine.Run(20, null, 2);
		Assert.Equal(depth, Singleton<MVPStack>.Instance.Depth);
		Assert.Same(roster, TopView<RosterSelectionSceneController>());
	}

	[Fact]
	public void ACommanderMovedToAnotherResearchPausesTheFirst()
	{
		PlayToTheTree();
		Assign(4, 3);
		Assign(4, 1);
		var items = Gamer.Research.ProgressingItems;
		Assert.Equal(0, items["3"].AssignedCharacter);
		Assert.Equal(System.DateTime.MaxValue, items["3"].CompleteTime);
		Assert.Equal(4, items["1"].AssignedCharacter);
	}

	[Fact]
	public void AResearchWhoseTimeHasPassedIsCompleteAtTheNextLoginAndItsCommanderFree()
	{
		PlayToTheTree();
		// Research 1 (2 hours) gets the new player's commander 4 from its roster.
		Assign(4, 1);
		Assert.Equal(4, ThriftMasterData.Research.GetAssignedCommander(1));

		// Two hours on, the next login finds it complete: the tree shows it so, research 2 after it open, commander 4 free.
		server.MoveClock(System.TimeSpan.FromHours(2));
		LogInToHome();
		OpenTree();
		Assert.True(Cell(1).Completed);
		Assert.True(Cell(2).IsUnlocked);
		Assert.Equal(0, ThriftMasterData.Research.GetAssignedCommander(1));
		Assert.Equal(new[] { 1 }, Gamer.Research.CompleteItems);
	}

	[Fact]
	public void ALockedResearchIsRefused()
	{
		PlayToTheTree();
		// Research 2 needs research 1 done first: its cell, tapped twice, opens no roster.
		Cell(2).OnClick();
		Cell(2).OnClick();
		Engine.Run(20, null, 2);
		Assert.Equal(SceneName.ResearchTreeScene, Singleton<MVPStack>.Instance.CurrentScene);
		Assert.False(Cell(2).IsUnlocked);
		Assert.Equal(0, ThriftMasterData.Research.GetAssignedCommander(2));
	}
}

public class SquadItemTests : RosterTest
{
	[Fact]
	public void APermanenceItemTheGamerLacksIsRefused()
	{
		// Commander 4 fell in the login's event 8, and the new player holds no bandage (10): as
		// PermanenceItemsPopupController's item button would send it, the server refuses.
		LogInToHome();
		bool used = false;
		var stack = Singleton<MVPStack>.Instance;
		int depth = stack.Depth;
		new PermanenceItemsPopupModel(8, 4, () => used = true).UseItem(10, () => used = true);
		Engine.Run(2000, () => stack.Depth > depth && !stack.IsLoading, 2);
		Assert.False(used);
		Assert.True(Gamer.Sd["8"].IsCharacterDead(4));
	}

	[Fact]
	public void AnSpBoostIsCountedInTheGamersEvent()
	{
		// The inbox gives the new player an SP boost (12) of the SP event (501) the login holds live.
		LogInToHome();
		ClaimTheGifts();
		Assert.Equal(1, Gamer.ItemBalance(12));
		// The SP squad screen on the event; its add button, then OK on its confirmation.
		Singleton<MVPStack>.Instance.Push(new Scene(SceneName.SpSquadScene, new SpSquadSceneModel(SquadModel.UgsSquadModel, EventStatus.Event.GetEvent(501))));
		TopView<SpSquadSceneController>();
		Object.FindObjectOfType<SpSquadController>().OnAddSpButton();
		TopView<BridaFen.SceneTransitionManager.StandardPopupController>().OnRightButton();
		Engine.Run(2000, Settled(() => Gamer.GetGamerEvent(501) != null), 2);
		Assert.Equal(1, Gamer.GetGamerEvent(501).SpItemsUsed[0].Amount);
		Assert.Equal(0, Gamer.ItemBalance(12));
	}
}

/// <summary>The commander popup (CommanderDetailedPopupScene) from the three places that open it.</summary>
public class CommanderPopupTests : RosterTest
{
	static T Tapped<T>(System.Func<T, bool> which) where T : Component
	{
		return UnityEngine.Object.FindObjectsOfType<T>().Single(which);
	}

	static bool Shows(RosterCommanderInitializer cell, int characterId)
	{
		return cell.GetCharacter() != null && cell.GetCharacter().Id == characterId;
	}

	[Fact]
	public void ACommanderTappedInASquadShowsItsPopupWhoseLeftButtonClosesIt()
	{
		// The new player's squad holds commander 4.
		LogInToHome();
		SceneRouter.ToCommanderScene();
		var squads = TopView<SquadSceneController>();
		Tapped<SquadCommanderInitializer>(s => s.CharacterStats != null && s.CharacterStats.Id == 4).SelectCharacter();
		var popup = TopView<CommanderPopupController>();
		Assert.Equal("Captain", popup.title.text);
		popup.OnLeftButton();
		Assert.Same(squads, TopView<SquadSceneController>());
	}

	[Fact]
	public void ACommanderPickedForAResearchIsAssignedFromThePopup()
	{
		// A player who has played through the tutorial opens the research tree from the research menu.
		LogInToHome();
		PlayThroughTheTutorial();
		ResearchTests.OpenTree();
		// A second tap on the chosen research opens the roster to pick its commander.
		var cell = Tapped<TreeCell>(c => c.Research.Id == 1);
		cell.OnClick();
		cell.OnClick();
		TopView<RosterSelectionSceneController>();
		// The new player's commander 4.
		Tapped<RosterCommanderInitializer>(c => Shows(c, 4)).SelectCharacter();
		var popup = TopView<ResearchAssignPopupController>();
		Assert.Equal("Drill", popup.title.text);
		// Nothing is assigned until the popup confirms it.
		Assert.Equal(0, ThriftMasterData.Research.GetAssignedCommander(1));
		popup.OnAssignClick();
		// Assigned, the popup closes and the roster goes back to the tree.
		TopView<ResearchTreeSceneController>();
		Assert.Equal(4, ThriftMasterData.Research.GetAssignedCommander(1));
	}

	[Fact]
	public void SwapAllMovesTheEquipmentOntoTheCommanderConfirmedInThePopup()
	{
		// The gifts' commander 101 takes a piece of the gifts' gear in its details' empty slot 0.
		LogInAndClaimTheGifts();
		int uuid = Gamer.Gear.Keys.Min(int.Parse);
		EquipmentTests.EquipFromTheDetails(uuid);
		TopView<CommanderDetailSceneController>().equipmentController.OnSwapAll();
		TopView<RosterSelectionSceneController>();
		// The new player's commander 4.
		Tapped<RosterCommanderInitializer>(c => Shows(c, 4)).SelectCharacter();
		TopView<CommanderPopupController>().OnRightButton();
		// Swapped, the roster goes back to the details.
		TopView<CommanderDetailSceneController>();
		Assert.Equal(4, (int)state["gear"][uuid.ToString()]["equippedBy"]);
		Assert.Equal(4, Gamer.Gear[uuid.ToString()].EquippedBy);
	}
}
