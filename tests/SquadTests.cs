using UnityEngine;
using System.Linq;
using BridaFen.MVP;
using BridaFen.Supernova.Client;
using Newtonsoft.Json.Linq;
using Xunit;

public class SquadTests : RosterTest
{
	const string Roster = "{ gold: 5000, characters: { '101': { characterId: 101, levelMax: 5 }, '102': { characterId: 102, levelMax: 5 } } }";

	[Fact]
	public void SavedSquadsHoldTheirCommanders()
	{
		LogInWith(Roster);
		// As SquadModel.SaveDecks sends the arena squads: one id array per squad, 0 for an empty slot.
		Assert.NotNull(Post<SupernovaResponseData<SyncResponse>>("/gamer/setDecks?deckType=1", "{\"decks\":[[101,0,0]]}"));
		Assert.Equal(new[] { 101, 0, 0 }, state["pvpDecks"]["0"]["chars"].Values<int>());
		// A commander in a squad can't be dismissed.
		Assert.Null(Post<SupernovaResponseData<DismissResponse>>("/character/dismiss", "{\"char_ids\":[101]}"));
		Assert.NotNull(state["characters"]["101"]);
	}

	[Fact]
	public void ASquadWithACommanderTwiceIsRefused()
	{
		LogInWith(Roster);
		Assert.Null(Post<SupernovaResponseData<SyncResponse>>("/gamer/setDecks?deckType=0", "{\"decks\":[[101,102],[101,0]]}"));
		Assert.Null(state["decks"]);
	}

	[Fact]
	public void APresetSavedInASlotIsListedBack()
	{
		LogInWith(Roster);
		// As SquadPresetsSceneModel.SavePreset: the slot id and the squads with their commanders.
		Assert.NotNull(Post<SupernovaResponseData<SyncResponse>>("/gamer/savePreset", "{\"slotId\":2,\"slotInfo\":{\"squads\":[{\"commanders\":[{\"commanderDmId\":101}]}]}}"));
		var presets = Request<SupernovaResponseData<JObject>>("/gamer/getPresets");
		Assert.Equal(101, (int)presets.Result["slots"]["2"]["squads"][0]["commanders"][0]["commanderDmId"]);
	}
}

public class SquadSceneTests : RosterTest
{
	// Commanders 1 and 2 of the master data.
	const string Roster = "{ gold: 5000, characters: { '1': { characterId: 1, levelMax: 1 }, '2': { characterId: 2, levelMax: 1 } }, "
		+ "decks: { '0': { chars: [0, 0, 0, 0, 0] }, '1': { chars: [0, 0, 0, 0, 0] }, '2': { chars: [0, 0, 0, 0, 0] } } }";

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
		LogInWith(Roster);
		var controller = OpenSquadScene();
		// Before the auto-select tutorial step the squads are filled at once and saved.
		controller.AutoSetDeck();
		Engine.Run(2000, () => state["decks"] != null && Gamer.Decks.IsCharacterInDeck(1), 2);
		var saved = state["decks"].Children<JProperty>().SelectMany(d => d.Value["chars"].Values<int>()).Where(id => id > 0);
		Assert.Equal(new[] { 1, 2 }, saved.OrderBy(id => id));
		Assert.True(Gamer.Decks.IsCharacterInDeck(2));
	}
}
