using Newtonsoft.Json.Linq;
using System.Linq;
using BridaFen.MVP;
using UnityEngine;
using Xunit;

/// <summary>The UGS tier list: the master data's tiers, each locked while the player's UGS power is below its start.</summary>
public class UgsTests : GameServerTest
{
	[Fact]
	public void TierListLocksTheTiersAboveThePlayersUgsPower()
	{
		LogInToHome();
		var stack = Singleton<MVPStack>.Instance;
		var model = new UgsListSceneModel();
		stack.Push(new Scene(SceneName.UgsListScene, model));
		Engine.Run(500, () => Object.FindObjectsOfType<UgsTierListCell>().Length == 2 && !stack.IsLoading, 2);

		var cells = Object.FindObjectsOfType<UgsTierListCell>().OrderBy(c => c.Tier.TierId).ToArray();
		Assert.Equal(new[] { 1, 2 }, cells.Select(c => c.Tier.TierId));
		Assert.True(cells[0].GetComponentInChildren<BBButton>(true).interactable);
		Assert.False(cells[1].GetComponentInChildren<BBButton>(true).interactable);
	}

	[Fact]
	public void RedirectedTierListSearchesTheTappedTierForTheGuildStageWhoseFightIsWonByTaps()
	{
		LogInToHome();
		var stack = Singleton<MVPStack>.Instance;

		// As a banner or tip redirects to the scene by name, with no model.
		SceneRouter.RedirectToScene(new RedirectParams(Const.RedirectType.Scene, "UgsListScene"));
		Engine.Run(500, () => Object.FindObjectsOfType<UgsTierListCell>().Length == 2 && !stack.IsLoading, 2);
		Object.FindObjectsOfType<UgsTierListCell>().Single(c => c.Tier.TierId == 1).OnClick();
		TopView<UgsStageDetailSceneController>();

		var model = (UgsStageDetailModel)stack.Peek().Model;
		Assert.Equal(301, model.StageId);
		Assert.Equal(2001, model.OpponentId);
		Assert.Equal(Const.UgsSearchType.TierSearch, model.SearchType);

		// The fight, with the login's squad in the details' slots: the stage opens on the searched
		// opponent, whose squad the unit meets on the enemy's tile and beats by taps.
		Object.FindObjectOfType<UgsStageDetailSceneController>().Fight();
		Engine.Run(3000, () => Object.FindObjectsOfType<StageSceneController>().Any(s => s.field.IsTouchable), 2);
		Engine.Run(2);
		Object.FindObjectsOfType<StageTile>().Single(t => t.TileId == 2).OnTouch();
		Engine.Run(3000, () => Object.FindObjectOfType<StageSceneController>().field.IsTouchable, 2);
		Engine.Run(2);
		Object.FindObjectsOfType<StageTile>().Single(t => t.TileId == 4).OnTouch();
		var pve = (PvESceneModel)((BattleSceneModel)TopView<BattleSceneController>().StackItem.Model).battleModel;
		Engine.Run(3000, () => pve.BattleInitialized(), 2);
		BattleTests.WaitForInput();
		Assert.Equal(new[] { 4, 5, 6 }, pve.GetBattleCharacters(Const.Team.Player).Select(c => c.characterId));
		Assert.Equal(new[] { 2, 3 }, pve.GetBattleCharacters(Const.Team.Enemy).Select(c => c.characterId));
		// The search's hp is the fight's.
		Assert.Equal(model.SearchResult.Decks["1"].Characters.Select(c => c.Hp), pve.GetBattleCharacters(Const.Team.Enemy).Select(c => c.HPCurrent));
		BattleTests.TapCommandersUntilTheEnd(pve);
		Assert.Equal(BattleBaseModel.BattleProgress.PlayerWin, pve.GetBattleProgress());

		// Back on the map, the unit steps back and on to the goal within the stage's turns.
		CampaignServerTests.EndCutins(() => Object.FindObjectsOfType<StageSceneController>().Any());
		CampaignServerTests.Tap(CampaignServerTests.StageReady(), 2);
		Object.FindObjectsOfType<StageTile>().Single(t => t.TileId == 3).OnTouch();
		var won = TopView<StageResultsPopupController>();
		Assert.Equal((int)GamerCurrentStage.StageState.WIN, BridaFen.Common.SuperNovaModelManager.Instance.Get<GamerCurrentStage>().State);
		// The guild stage's mode shows the results, and their next ends the stage on the event's stage list.
		var errors = new System.Collections.Generic.List<string>();
		Application.LogCallback capture = (text, trace, type) => { if (type == LogType.Exception) errors.Add(text); };
		Application.logMessageReceived += capture;
		won.OnNextClicked();
		TopView<StageResultsSceneController>().OnNextButton();
		Engine.Run(3000, () => !BridaFen.Common.SuperNovaModelManager.Instance.Get<Gamer>().IsInStage && Object.FindObjectsOfType<StageListSceneController>().Any() && !stack.IsLoading, 2);
		Application.logMessageReceived -= capture;
		Assert.Empty(errors);
		Assert.False(BridaFen.Common.SuperNovaModelManager.Instance.Get<Gamer>().IsInStage);
	}

	[Fact]
	public void RedirectedGuildStageSquadsAreEmptiedAndAutoFilledWithoutAnException()
	{
		LogInToHome();
		var stack = Singleton<MVPStack>.Instance;
		var errors = new System.Collections.Generic.List<string>();
		Application.LogCallback capture = (text, trace, type) => { if (type == LogType.Exception) errors.Add(text); };
		Application.logMessageReceived += capture;
		// As a banner redirects to the scene by name: the guild stage squads, the login's 4, 5, 6 in the first.
		SceneRouter.RedirectToScene(new RedirectParams(Const.RedirectType.Scene, "SpSquadScene"));
		var squads = TopView<SpSquadSceneController>();
		squads.OnUnequipAllCommanders();
		TopView<AutoUnequipPopUpController>().OnCommanderSelect();
		Engine.Run(500, () => Object.FindObjectOfType<AutoUnequipPopUpController>() == null && !stack.IsLoading, 2);
		Assert.Null(Object.FindObjectOfType<AutoUnequipPopUpController>());
		Assert.True(((SpSquadSceneModel)stack.Peek().Model).squadModel.Decks.IsEmpty);
		squads.AutoSetDeck();
		TopView<AutoSelectPopupController>().OnCommanderSelect();
		// The server comes to hold the squads as picked: 4, 5 and 6 among the four.
		var picked = ((SpSquadSceneModel)stack.Peek().Model).squadModel.Decks;
		var gamer = server.Player(SELLEVAN.LCDSDK.CurrentUser.userId.ToString())["gamer"];
		System.Func<bool> savedAsPicked = () => Enumerable.Range(0, 4).All(i => gamer["ugsDecks"][i.ToString()]["chars"].Values<int>().SequenceEqual(picked.GetDeck(i).CharacterIds));
		Engine.Run(2000, Settled(() => Object.FindObjectOfType<AutoSelectPopupController>() == null && savedAsPicked()), 2);
		Application.logMessageReceived -= capture;
		Assert.Empty(errors);
		Assert.Null(Object.FindObjectOfType<AutoSelectPopupController>());
		Assert.True(savedAsPicked());
		Assert.Equal(new[] { 4, 5, 6 }, picked.GetAllCharactersInDecks().OrderBy(c => c));
	}

	[Fact]
	public void GuildStageMessageIsSentAndKept()
	{
		LogInToHome();
		// As the UGS squad scene's message button (SpSquadSceneController.ShowSetMessagePopup) opens it.
		var model = new ChangeUgsMessagePopupModel();
		Singleton<MVPStack>.Instance.Push(new Popup(model, model.scene));
		var popup = TopView<ChangeUgsMessagePopupController>();
		var field = popup.GetComponentInChildren<UnityEngine.UI.InputField>(true);
		var submit = popup.GetComponentInChildren<BBButton>(true);
		Assert.False(submit.interactable);

		field.text = "Come at us";
		Assert.True(submit.interactable);
		popup.OnSubmit();
		Engine.Run(2000, () => Object.FindObjectOfType<ChangeUgsMessagePopupController>() == null, 2);

		Assert.Equal("Come at us", BridaFen.Common.SuperNovaModelManager.Instance.Get<GamerUgs>().UgsMessage);
		Assert.Null(Object.FindObjectOfType<ChangeUgsMessagePopupController>());
	}
}
