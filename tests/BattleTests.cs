using BridaFen.MVP;
using UnityEngine;
using Xunit;

/// <summary>
/// The PvE battle as the stage map starts it: BattleScene pushed with a fresh PvESceneModel, played
/// against the server stand-in's /battle/* routes.
/// </summary>
public class BattleTests : GameServerTest
{
	[Fact]
	public void APvEBattleStartsFromTheServersDecks()
	{
		LogInToHome();
		var pve = new PvESceneModel();
		MVPStack.Instance.Push(new Scene(SceneName.BattleScene, new BattleSceneModel(pve)), StackBehaviour.ReplaceAll);
		Engine.Run(3000, () => pve.BattleInitialized(), 2);
		Assert.True(pve.BattleInitialized());
		Assert.Contains("BattleScene", Engine.LoadedScenes);
		Assert.Equal(("player", "enemy"), (pve.playerTeamName, pve.opponentTeamName));
		Assert.Equal(3, pve.GetBattleCharacters(Const.Team.Player).Length);
		Assert.Equal(20, pve.GetBattleCharacters(Const.Team.Enemy)[0].HPCurrent);
	}
}
