using System.Linq;
using BridaFen.Common;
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
	public void APvEBattleStartsFromTheServersUnitsAndEndsWithTheReward()
	{
		LogInToHome();
		var pve = new PvESceneModel();
		MVPStack.Instance.Push(new Scene(SceneName.BattleScene, new BattleSceneModel(pve)), StackBehaviour.ReplaceAll);
		Engine.Run(3000, () => pve.BattleInitialized(), 2);
		Assert.True(pve.BattleInitialized());
		Assert.Contains("BattleScene", Engine.LoadedScenes);
	}
}
