using System;
using BridaFen.Common;
using BridaFen.Supernova.Client;
using Newtonsoft.Json.Linq;
using Xunit;

/// <summary>
/// PvP against the server stand-in: the league list and match models read the player's PvP state
/// as PvPController.SyncPvpStatus stores it; matching, cancel and forfeit as the server rules them.
/// </summary>
public class PvpTests : GameServerTest
{
	GamerPvp SyncPvpStatus()
	{
		var status = Request<SupernovaResponseData<PvpStatusResponse>>("/pvp/status");
		var gamer = SuperNovaModelManager.Instance.Get<Gamer>();
		gamer.Pvp = status.Result.updatedPvpStats;
		return gamer.Pvp;
	}

	T Post<T>(string path, object body = null) where T : class
	{
		T result = null;
		Singleton<BBRequest>.Instance.Post<T>(path, body, r => result = r);
		UnityEngine.Engine.Run(2000, () => result != null, 2);
		return result;
	}

	[Fact]
	public void LeagueListAndMatchShowThePlayersTierStarsLeagueAndStreak()
	{
		LogInToHome();
		SyncPvpStatus();
		var list = new PvpListSceneModel(null);
		list.RefreshPvpInfoFromGamer();
		Assert.Equal((2, 1, 2), (list.TotalPvpTiers, list.GamerPvpTier, list.GamerPvpStarCount));
		var match = new PvpMatchSceneModel(Const.PvpMatchupType.NONE, Const.PvpBattleType.SQUAD, Const.PvpRankType.LP, null, list.GamerPvpTier);
		Assert.Equal("League 2", match.League.Name);
		Assert.Equal(1.2, match.WinStreakMultiplier);
		Assert.True(match.IsLeagueMatch);
	}

	[Fact]
	public void ACancelledSearchCanStartAgainButAStartedMatchBlocksANewOne()
	{
		LogInToHome();
		var first = Post<JObject>("/pvp/start");
		Assert.StartsWith("pvp-", (string)first["result"]["client_id"]);
		Post<JObject>("/pvp/cancel");
		var second = Post<JObject>("/pvp/start");
		Assert.NotEqual((string)first["result"]["client_id"], (string)second["result"]["client_id"]);
		Post<JObject>("/pvp/present");
		var third = Post<JObject>("/pvp/start");
		Assert.Null(third["result"]["client_id"]);
		Assert.False(string.IsNullOrEmpty((string)third["result"]["pvpBattle"]["current_battle"]));
	}

	[Fact]
	public void AForfeitIsALossThatCostsLeaguePointsAndTheStreak()
	{
		LogInToHome();
		Post<JObject>("/pvp/start");
		Post<JObject>("/pvp/present");
		Post<JObject>("/pvp/forfeit");
		GamerPvp pvp = SyncPvpStatus();
		Assert.Equal((140, 4, 2, 0), (pvp.Lp, pvp.TotalBattles, pvp.TotalBattlesWon, pvp.ConsecutiveBattlesWon));
	}
}
