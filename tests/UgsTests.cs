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
}
