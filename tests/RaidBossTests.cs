using System.Linq;
using System.Reflection;
using BridaFen.Common;
using BridaFen.MVP;
using BridaFen.Supernova.Client;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Raid bosses against the server stand-in's /raidboss/* routes: the list as the raid button
/// (RaidBossUIListController) opens it, claims from the list and the fight that ends on the
/// result screen.
/// </summary>
public class RaidBossTests : GameServerTest
{
	/// <summary>The bosses found, as RaidBossRefreshController asks for them (the reply's sync carries the raid event).</summary>
	void Refresh()
	{
		Assert.True(Request<SupernovaResponseData<RaidBossListResponse>>("/raidboss/list").Success);
	}

	RaidBossListSceneController OpenList()
	{
		LogInToHome();
		Refresh();
		new GameObject("raid_button").AddComponent<RaidBossUIListController>().OnClick();
		Engine.Run(2000, () => Object.FindObjectOfType<RaidBossListSceneController>() != null, 2);
		Engine.Run(5);
		return Object.FindObjectOfType<RaidBossListSceneController>();
	}

	static T Field<T>(object owner, string name)
	{
		return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
	}

	[Fact]
	public void TheRaidButtonListsTheFoundBossesLiveOnesFirst()
	{
		var list = OpenList();
		Assert.Equal("RaidBossListScene", Engine.LoadedScenes.Last());
		Assert.Equal(50, EventStatus.GetCurrentRaidEvent().Id);

		var rows = Field<System.Collections.Generic.List<RaidBossInstance>>(list, "raidBossList");
		Assert.Equal(new[] { "rb2", "rb1" }, rows.Select(r => r.Id).ToArray());
		Assert.Equal(new[] { RaidBossStatus.ALIVE, RaidBossStatus.DEFEATED }, rows.Select(r => r.Status).ToArray());
		Assert.Equal(2, ((RaidBossListDataSource)Field<UITableView>(list, "_tableView").DataSource).NumberOfCells);
		// One boss waits for its rewards and none has escaped.
		Assert.True(Field<BBButton>(list, "_rewardAllButton").interactable);
		Assert.False(Field<BBButton>(list, "_removeAllButton").interactable);
	}

	[Fact]
	public void ClaimAllTakesTheDefeatedBossesRewardsAndTheServerDropsIt()
	{
		var list = OpenList();
		list.OnRewardAllClick();
		Engine.Run(2000, () => Engine.LoadedScenes.Contains("RaidBossRewardsPopupScene"), 2);

		Assert.Contains("RaidBossRewardsPopupScene", Engine.LoadedScenes);
		var rewards = Object.FindObjectOfType<RaidBossRewardsPopupController>();
		Assert.NotNull(rewards);
		// The server keeps only the boss still alive.
		Refresh();
		Assert.Equal(new[] { "rb2" }, SuperNovaModelManager.Instance.Get<RaidBossSync>().RaidBossList.Keys.ToArray());
	}

	[Fact]
	public void AFightThatTakesTheBossesLastHpEndsOnTheResultScreenWhichClaimsIt()
	{
		LogInToHome();
		Refresh();
		Placeholders.MaxDepth = 4;
		try
		{
			Fight();
		}
		finally
		{
			Placeholders.MaxDepth = 2;
		}
	}

	void Fight()
	{
		// The battle scene as RaidBossPreBattleSceneController's start pushes it, for boss rb2 at one energy.
		Engine.Scenes["BattleScene"] = Engine.Scenes["BattleScene"].Append(typeof(UnitSlots)).ToArray();
		var raid = new RaidBossSceneModel();
		raid.RaidBossInstanceInfo = new RaidBossSceneModel.RaidBossInfo(1) { RaidBossInstanceId = "rb2", EnergyUsed = 1 };
		MVPStack.Instance.Push(new Scene(SceneName.BattleScene, new BattleSceneModel(raid)), StackBehaviour.ReplaceAll);
		Engine.Run(3000, () => raid.BattleInitialized(), 2);
		Assert.True(raid.BattleInitialized());
		Assert.Equal(2, SuperNovaModelManager.Instance.Get<Gamer>().RaidBossEnergy);
		Assert.True(raid.GetBattleCharacters(Const.Team.Enemy)[0].IsRaidBoss);

		var touch = typeof(BattleCommanderSelector).GetField("touchEnabled", BindingFlags.NonPublic | BindingFlags.Instance);
		for (int turn = 0; turn < 5 && raid.GetBattleProgress() == BattleBaseModel.BattleProgress.OnGoing; turn++)
		{
			foreach (var selector in Object.FindObjectsOfType<BattleCommanderSelector>().Where(x => x.name.StartsWith("player_character")))
			{
				touch.SetValue(selector, true);
				var tap = new UnityEngine.EventSystems.PointerEventData(null);
				selector.OnPointerDown(tap);
				selector.OnPointerUp(tap);
				selector.OnClick();
			}
			Engine.Run(3000, () => raid.GetBattleProgress() != BattleBaseModel.BattleProgress.OnGoing, 2);
		}
		Assert.Equal(BattleBaseModel.BattleProgress.PlayerWin, raid.GetBattleProgress());
		// The result cut-ins end as their animation's handler ends them (the prefabs are blank).
		Engine.Run(3000, () =>
		{
			foreach (var cutin in Object.FindObjectsOfType<EventCutinPopupController>())
				cutin.Close();
			return Engine.LoadedScenes.Contains("RaidBossRewardsPopupScene");
		}, 2);
		Assert.Contains("RaidBossResultScene", Engine.LoadedScenes);
		Assert.Contains("RaidBossRewardsPopupScene", Engine.LoadedScenes);
		Refresh();
		Assert.Equal(new[] { "rb1" }, SuperNovaModelManager.Instance.Get<RaidBossSync>().RaidBossList.Keys.ToArray());
	}

	/// <summary>Stands in for the battle scene file's unit slots.</summary>
	class UnitSlots : MonoBehaviour
	{
		void Awake()
		{
			var view = GetComponent<BattleSceneController>();
			view.playerUnits = Enumerable.Range(1, 3).Select(i => new GameObject("player_unit" + i).AddComponent<BattleUnit>()).ToArray();
			view.opponentUnits = Enumerable.Range(1, 3).Select(i => new GameObject("opponent_unit" + i).AddComponent<BattleUnit>()).ToArray();
		}
	}
}
