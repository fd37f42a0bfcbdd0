using System.Linq;
using BridaFen.MVP;
using BridaFen.Common;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The PvE battle as the stage map starts it: BattleScene pushed with a fresh PvESceneModel, played
/// against the server stand-in's /battle/* routes.
/// </summary>
public class BattleTests : GameServerTest
{
	[Fact]
	public void APvEBattleOnTheServersDecksIsWonPaysTheRewardGoldAndPlaysTheServersHpOntoTheEnemies()
	{
		LogInToHome();
		Play();
	}

	void Play()
	{
		// The player stands on campaign stage 101, as the stage map has it when it starts a battle.
		SuperNovaModelManager.Instance.Get<Gamer>().StageId = 101;
		var pve = new PvESceneModel();
		MVPStack.Instance.Push(new Scene(SceneName.BattleScene, new BattleSceneModel(pve)), StackBehaviour.ReplaceAll);
		Engine.Run(3000, () => pve.BattleInitialized(), 2);
		Assert.True(pve.BattleInitialized());
		Assert.Contains("BattleScene", Engine.LoadedScenes);
		Assert.Equal(("player", "enemy"), (pve.playerTeamName, pve.opponentTeamName));
		Assert.Equal(3, pve.GetBattleCharacters(Const.Team.Player).Length);
		Assert.Equal(20, pve.GetBattleCharacters(Const.Team.Enemy)[0].HPCurrent);

		int gold = Data("login.json")["gamer"].Value<int>("gold");
		WaitForInput();
		TapCommandersUntilTheEnd(pve);
		Assert.Equal(BattleBaseModel.BattleProgress.PlayerWin, pve.GetBattleProgress());
		Assert.Equal(gold + 100, SuperNovaModelManager.Instance.Get<Gamer>().Gold);
		// The turns play before the win cut-in: each hit sets its target's HP to the server's value.
		Engine.Run(3000, () => Engine.LoadedScenes.Contains("EventCutinPopupScene"), 2);
		Assert.Contains("EventCutinPopupScene", Engine.LoadedScenes);
		Assert.All(pve.GetBattleCharacters(Const.Team.Enemy), enemy => Assert.Equal(0, enemy.HPCurrent));
		Assert.All(pve.GetBattleCharacters(Const.Team.Player), player => Assert.Equal(50, player.HPCurrent));
	}

	/// <summary>The battle takes commands once its opening has played and the player's commanders are laid out.</summary>
	/// <summary>Each turn, every commander tapped as its prefab allows (touch enabled): pointer down/up arm the click, OnClick selects.</summary>
	internal static void TapCommandersUntilTheEnd(BattleBaseModel battle)
	{
		var touch = typeof(BattleCommanderSelector).GetField("touchEnabled", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
		for (int turn = 0; turn < 5 && battle.GetBattleProgress() == BattleBaseModel.BattleProgress.OnGoing; turn++)
		{
			foreach (var selector in Object.FindObjectsOfType<BattleCommanderSelector>().Where(x => x.name.StartsWith("player_character")))
			{
				touch.SetValue(selector, true);
				var tap = new UnityEngine.EventSystems.PointerEventData(null);
				selector.OnPointerDown(tap);
				selector.OnPointerUp(tap);
				selector.OnClick();
			}
			Engine.Run(3000, () => battle.GetBattleProgress() != BattleBaseModel.BattleProgress.OnGoing, 2);
		}
	}

	internal static void WaitForInput()
	{
		var view = Object.FindObjectOfType<BattleSceneController>();
		Engine.Run(3000, () => view.uiCanvasGroup.interactable && Object.FindObjectsOfType<BattleCommanderSelector>().Any(x => x.name.StartsWith("player_character")), 2);
	}

	[Fact]
	public void AForfeitedPvEBattleIsLostWithoutTheRewardGold()
	{
		LogInToHome();
		SuperNovaModelManager.Instance.Get<Gamer>().StageId = 101;
		var pve = new PvESceneModel();
		MVPStack.Instance.Push(new Scene(SceneName.BattleScene, new BattleSceneModel(pve)), StackBehaviour.ReplaceAll);
		Engine.Run(3000, () => pve.BattleInitialized(), 2);
		int gold = SuperNovaModelManager.Instance.Get<Gamer>().Gold;
		// The forfeit button goes out after it has been held for three seconds.
		Object.FindObjectOfType<BattleSceneController>().forfeitController.OnForfeitClicked();
		Engine.Run(3000, () => pve.GetBattleProgress() != BattleBaseModel.BattleProgress.OnGoing, 2);
		Assert.Equal(BattleBaseModel.BattleProgress.OpponentWin, pve.GetBattleProgress());
		Assert.Equal(gold, SuperNovaModelManager.Instance.Get<Gamer>().Gold);
		// The lose cut-in ends as its animation's handler ends it (the prefab is blank); the battle goes back to the stage.
		Engine.Run(3000, () =>
		{
			foreach (var cutin in Object.FindObjectsOfType<EventCutinPopupController>())
				cutin.Close();
			return Engine.LoadedScenes.Contains("StageScene");
		}, 2);
		Assert.Equal("StageScene", Engine.LoadedScenes.Last());
	}

	[Fact]
	public void ACaptureCountsOnlyForTheUnitWhoseBattleIdAndCharacterBothMatch()
	{
		var pve = new PvESceneModel();
		pve.SetBattleActionResponse(new BattleActionResponse { captured = new[] {
			new BattleCapture { Id = 11, CharId = 1, Captured = true }, new BattleCapture { Id = 12, CharId = 2, Captured = false } } });
		Assert.Equal(BattleBaseModel.CaptureState.Success, pve.CheckCapture(new BattleCharacter { id = 11, characterId = 1 }));
		Assert.Equal(BattleBaseModel.CaptureState.Fail, pve.CheckCapture(new BattleCharacter { id = 12, characterId = 2 }));
		Assert.Equal(BattleBaseModel.CaptureState.None, pve.CheckCapture(new BattleCharacter { id = 11, characterId = 2 }));
	}
}
