using System.Collections.Generic;
using System.Linq;
using BridaFen.MVP;
using BridaFen.TournamentModule;
using BridaFen.TournamentModule.Model;
using BridaFen.TournamentModule.UI;
using Newtonsoft.Json;
using TournamentWrapper;
using UnityEngine;
using Xunit;

public class TournamentTests : GameServerTest
{
	[Fact]
	public void RegisteredPlayerGetsTheNextMatchAndTheBracketSceneDrawsIt()
	{
		LogInToHome();
		var userData = JsonConvert.SerializeObject(new TournamentUserData { userGuildName = "Owls", userGuildIconId = 3 });
		TournamentError registerError = new TournamentError(-99, null);
		RegistrationService.register(new TournamentHttpRequestProxy(), "t-spring", "z-bronze", userData, e => registerError = e);
		Engine.Run(2000, () => registerError == null || registerError.errorCode != -99, 2);
		Assert.Null(registerError);

		TournamentUpcomingMatch match = null;
		BracketService.GetNextMatch(new TournamentHttpRequestProxy(), "t-spring", (m, e) => match = m);
		Engine.Run(2000, () => match != null, 2);
		Assert.Equal("z-bronze", match.zoneId);
		Assert.Equal((string)Data("tournament.json")["opponent"]["userName"], match.opponentName);
		Assert.True(TimeHelper.GetTimeSpanUntil(match.scheduledEndTime).TotalSeconds > 0);

		List<TournamentBracketZone> zones = null;
		BracketService.GetPlayerBrackets(new TournamentHttpRequestProxy(), "t-spring", (z, e) => zones = z, true);
		Engine.Run(2000, () => zones != null, 2);
		var final = zones[0].rounds[0].bracket.matchTree;
		Assert.Equal("Owls", TournamentUserData.Deserialize(final.GetUser(0).userData).userGuildName);

		// As TournamentInfoController opens the bracket of the player's last zone.
		MVPStack.Instance.Push(new Scene(SceneName.TournamentBracketScene, new TournamentBracketSceneModel(zones[0], "Round 1")));
		Engine.Run(500, () => Object.FindObjectOfType<TournamentView>() != null, 2);
		Assert.Equal(SceneName.TournamentBracketScene, MVPStack.Instance.CurrentScene);
		// The final's top cell and its two players' cells; nothing fed it, so the tree stops there
		// (the consolation tree, with no match, is hidden).
		Assert.Equal(3, Object.FindObjectsOfType<TournamentCell>().Length);
	}

	[Fact]
	public void UnregisteredPlayerGetsTheCodesTheTournamentManagerTellsApart()
	{
		LogInToHome();
		TournamentError matchError = null, bracketError = null, zoneError = null;
		BracketService.GetNextMatch(new TournamentHttpRequestProxy(), "t-spring", (m, e) => matchError = e);
		BracketService.GetPlayerBrackets(new TournamentHttpRequestProxy(), "t-spring", (z, e) => bracketError = e);
		RegistrationService.register(new TournamentHttpRequestProxy(), "t-spring", "z-none", "{}", e => zoneError = e);
		Engine.Run(2000, () => matchError != null && bracketError != null && zoneError != null, 2);

		Assert.Equal(28002, matchError.errorCode);
		Assert.Equal(28006, bracketError.errorCode);
		Assert.Equal(28001, zoneError.errorCode);
	}
}
