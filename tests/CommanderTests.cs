using System;
using BridaFen.Common;
using BridaFen.MVP;
using BridaFen.Supernova.Client;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// A logged-in player whose commanders, souls and gear the test makes, on the server and in the
/// client's model store alike; Post sends a body as the game's callers do and runs frames until
/// the answer (or the error popup) has come.
/// </summary>
public abstract class RosterTest : GameServerTest
{
	protected JObject state;

	protected void LogInWith(string gamerJson)
	{
		LogInToHome();
		state = (JObject)server.Player(SELLEVAN.LCDSDK.CurrentUser.userId.ToString())["gamer"];
		state.Merge(JObject.Parse(gamerJson));
		SuperNovaModelManager.Instance.Set(JsonConvert.DeserializeObject<Gamer>(state.ToString()));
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
	// Commander 101 (rarity 1, max ascension 1, evolves into 102) at level 1 of 5.
	const string Roster = "{ gold: 5000, maxCharacters: 2, characters: { '101': { characterId: 101, xp: 0, ascension: 1, levelMax: 5 } } }";
	const string AtMax = "{ characters: { '101': { xp: 1000 } } }";

	/// <summary>The client's master data rows for 101 and 102, the levels and train costs, as roster.json has them.</summary>
	internal static void ClientMasterData()
	{
		var master = SuperNovaModelManager.Instance.Get<ThriftMasterData.MasterData>();
		var rules = Data("roster.json");
		master.CharacterLevel = rules["CharacterLevel"].ToObject<System.Collections.Generic.List<ThriftMasterData.CharacterLevel>>();
		master.TrainingCost = new System.Collections.Generic.Dictionary<int, ThriftMasterData.TrainingCost>();
		foreach (var cost in rules["TrainingCost"])
		{
			master.TrainingCost[(int)cost["Rarity"]] = new ThriftMasterData.TrainingCost((int)cost["TrainMult"], (int)cost["Rarity"]);
		}
		master.MaxLevelBoost = new System.Collections.Generic.List<ThriftMasterData.MaxLevelBoost>();
		master.CharacterAwakening = new System.Collections.Generic.Dictionary<int, ThriftMasterData.CharacterAwakening>();
		master.Character = new System.Collections.Generic.Dictionary<int, ThriftMasterData.Character>();
		foreach (var row in (JObject)rules["Character"])
		{
			master.Character[int.Parse(row.Key)] = new ThriftMasterData.Character { Id = int.Parse(row.Key), Name = "C" + row.Key,
				Rarity = (int)row.Value["Rarity"], MaxAsc = (int)row.Value["MaxAsc"], EvolvesInto = (int)row.Value["EvolvesInto"],
				DismissGold = (int)row.Value["SellValue"], MaxMaxLevel = 5, MinMaxLevel = 5 };
		}
	}

	[Fact]
	public void TheDetailScreensModelTrainsTheCommanderItShows()
	{
		LogInWith(Roster);
		ClientMasterData();
		// As RosterSelectionSceneController opens the details of a commander.
		var model = new CommanderDetailModel(new IGamerCharacterStats[] { Gamer.Characters["101"].GetStats() }, 0, null, Gamer.Decks);
		Assert.Equal(5, model.CurrentCharacterMaxTrainableLevel);
		bool trained = false;
		model.TrainCurrentCharacter(2, () => trained = true);
		Engine.Run(2000, () => trained, 2);
		Assert.Equal(4400, Gamer.Gold);
		Assert.Equal(3, Gamer.Characters["101"].GetStats().Level);
	}

	[Fact]
	public void TappingTrainOnTheDetailSceneTrainsOneLevel()
	{
		LogInWith(Roster);
		ClientMasterData();
		// As RosterSelectionSceneController opens the details of a commander.
		var stack = Singleton<MVPStack>.Instance;
		var model = new CommanderDetailModel(new IGamerCharacterStats[] { Gamer.Characters["101"].GetStats() }, 0, null, Gamer.Decks);
		// The scene nests the experience bar's slider three references deep (scene, level-up part, bar).
		Placeholders.MaxDepth = 3;
		try
		{
			stack.Push(new Scene(SceneName.CommanderDetailsScene, model));
			Engine.Run(500, () => UnityEngine.Object.FindObjectOfType<CommanderDetailSceneController>() != null && !stack.IsLoading, 2);
		}
		finally
		{
			Placeholders.MaxDepth = 2;
		}
		var train = UnityEngine.Object.FindObjectOfType<CommanderDetailSceneController>().levelupController.GetComponentInChildren<LongPressButton>();
		Engine.Run(100, () => Time.time > Const.ClickRestrictTime, 2);
		train.OnPointerDown(null);
		train.OnPointerUp(null);
		Engine.Run(2000, () => Gamer.Characters["101"].GetStats().Level == 2, 2);
		Assert.Equal(2, Gamer.Characters["101"].GetStats().Level);
		Assert.Equal(4800, Gamer.Gold);
		Assert.Equal(4800, (int)state["gold"]);
	}

	[Fact]
	public void TheDetailScreensModelDismissesOnlyAFreeCommander()
	{
		LogInWith(Roster);
		ClientMasterData();
		Gamer.PvpDecks = new GamerPvpDeck(new System.Collections.Generic.Dictionary<string, PvpDeck> { { "0", new PvpDeck { CharacterIds = new[] { 102, 0, 0 } } } });
		var model = new CommanderDetailModel(new IGamerCharacterStats[] { Gamer.Characters["101"].GetStats() }, 0, null, Gamer.Decks);
		Assert.True(model.CheckCurrentCharacterCanBeSold());
		int goldAwarded = 0;
		model.onCurrentCharacterDismissed += (name, gold) => goldAwarded = gold;
		model.SellCurrentCharacter();
		Engine.Run(2000, () => goldAwarded > 0, 2);
		Assert.Equal(100, goldAwarded);
		Assert.False(Gamer.Characters.ContainsKey("101"));
	}

	// A refused request ends in the force-restart popup, after which the client sends nothing
	// more: each refusal is the last request of its test.
	[Fact]
	public void TrainingPastTheMaxLevelIsRefused()
	{
		LogInWith(Roster);
		Assert.Null(Post<SupernovaResponseData<SyncResponse>>("/character/train", "{\"char_id\":101,\"level_count\":5}"));
		Assert.Equal(0, (int)state["characters"]["101"]["xp"]);
		Assert.Equal(0, Gamer.Characters["101"].Xp);
	}

	[Fact]
	public void TrainingBeyondTheGoldIsRefused()
	{
		LogInWith(Roster);
		state["gold"] = 100;
		Assert.Null(Post<SupernovaResponseData<SyncResponse>>("/character/train", "{\"char_id\":101,\"level_count\":1}"));
		Assert.Equal(0, (int)state["characters"]["101"]["xp"]);
		Assert.Equal(100, (int)state["gold"]);
	}

	[Fact]
	public void EvolvingReplacesTheCommanderWithItsEvolution()
	{
		LogInWith(Roster);
		state.Merge(JObject.Parse(AtMax));
		var response = Post<SupernovaResponseData<EvolveResponse>>("/character/evolve", "{\"char_id\":101}");
		Assert.Equal(102, response.Result.CharacterResult.CharacterId);
		Assert.False(Gamer.Characters.ContainsKey("101"));
		Assert.Equal(102, Gamer.Characters["102"].CharacterId);
	}

	[Fact]
	public void AbsolvingGrantsTheSoulOnce()
	{
		LogInWith(Roster);
		state.Merge(JObject.Parse(AtMax));
		var response = Post<SupernovaResponseData<AbsolveResponse>>("/character/absolve", "{\"char_id\":101}");
		Assert.Equal(7, response.Result.SoulId);
		Assert.True(Gamer.Characters["101"].Absolved);
		Assert.Contains(Gamer.Souls.Values, soul => soul.Id == 7 && soul.EquippedBy == 0);
		Assert.Null(Post<SupernovaResponseData<AbsolveResponse>>("/character/absolve", "{\"char_id\":101}"));
		Assert.Single(Gamer.Souls);
	}

	[Fact]
	public void EvolvingBelowTheMaximumIsRefused()
	{
		LogInWith(Roster);
		Assert.Null(Post<SupernovaResponseData<EvolveResponse>>("/character/evolve", "{\"char_id\":101}"));
		Assert.NotNull(state["characters"]["101"]);
	}

	[Fact]
	public void DismissingACommanderInASquadIsRefused()
	{
		LogInWith(Roster);
		state.Merge(JObject.Parse("{ pvpDecks: { '0': { chars: [101] } } }"));
		Assert.Null(Post<SupernovaResponseData<DismissResponse>>("/character/dismiss", "{\"char_ids\":[101]}"));
		Assert.NotNull(state["characters"]["101"]);
		Assert.Equal(5000, (int)state["gold"]);
	}

	[Fact]
	public void StoredCommandersLeaveTheRosterAndComeBackWhileThereIsRoom()
	{
		LogInWith(Roster);
		Assert.NotNull(Post<SupernovaResponseData<SyncResponse>>("/character/storeCharacter", "{\"charId\":101}"));
		Assert.Empty(Gamer.Characters);
		Assert.NotNull(Post<SupernovaResponseData<SyncResponse>>("/character/retrieveCharacter", "{\"charId\":101}"));
		Assert.Equal(1, Gamer.Characters["101"].Ascension);
		Assert.NotNull(Post<SupernovaResponseData<SyncResponse>>("/character/storeCharacter", "{\"charId\":101}"));
		state["maxCharacters"] = 0;
		Assert.Null(Post<SupernovaResponseData<SyncResponse>>("/character/retrieveCharacter", "{\"charId\":101}"));
		Assert.Empty(Gamer.Characters);
	}

	[Fact]
	public void CollectionCountsEveryCommanderEverOwned()
	{
		LogInWith(Roster);
		state["collection"] = new JArray(55);
		// As SceneRouter.ToCharacterCollection.
		var response = Request<SupernovaResponseData<CharacterCollectionResponse>>("/character/collection");
		Assert.Equal((Const.CharacterCollectionState)1, response.Result.GetCollectionState(101));
		Assert.Equal((Const.CharacterCollectionState)1, response.Result.GetCollectionState(55));
		Assert.Equal((Const.CharacterCollectionState)0, response.Result.GetCollectionState(102));
	}
}
