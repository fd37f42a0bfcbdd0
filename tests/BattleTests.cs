using System.Linq;
using BridaFen.MVP;
using BridaFen.Common;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The battle's taps (the stage map's battles are played in CampaignServerTests) and its capture rule.
/// </summary>
public class BattleTests : GameServerTest
{
	/// <summary>Each turn, every commander tapped as its prefab allows (touch enabled): pointer down/up arm the click, OnClick selects.</summary>
	internal static void TapCommandersUntilTheEnd(BattleBaseModel battle)
	{
		for (int turn = 0; turn < 5 && battle.GetBattleProgress() == BattleBaseModel.BattleProgress.OnGoing; turn++)
		{
			TapCommanders();
			Engine.Run(3000, () => battle.GetBattleProgress() != BattleBaseModel.BattleProgress.OnGoing, 2);
		}
	}

	/// <summary>Every commander of the player tapped once.</summary>
	internal static void TapCommanders()
	{
		foreach (var selector in Object.FindObjectsOfType<BattleCommanderSelector>().Where(x => x.name.StartsWith("player_character")))
		{
			var tap = new UnityEngine.EventSystems.PointerEventData(null);
			selector.OnPointerDown(tap);
			selector.OnPointerUp(tap);
			selector.OnClick();
		}
	}

	/// <summary>The battle takes commands once its opening has played and the player's commanders are laid out.</summary>
	internal static void WaitForInput()
	{
		var view = Object.FindObjectOfType<BattleSceneController>();
		Engine.Run(3000, () => view.uiCanvasGroup.interactable && Object.FindObjectsOfType<BattleCommanderSelector>().Any(x => x.name.StartsWith("player_character")), 2);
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
