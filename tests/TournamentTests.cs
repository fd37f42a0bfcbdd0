using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System;
using BridaFen.Common;
using BridaFen.MVP;
using BridaFen.Supernova.Client;
using BridaFen.TournamentModule.Model;
using BridaFen.TournamentModule.UI;
using BridaFen.TournamentModule;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PubNubMessaging.Core;
using TournamentWrapper;
using UnityEngine.UI;
using UnityEngine;
using Xunit;
public class TournamentTests : GameServerTest
{
	[Fact]
	public void AfterTheRegistrationWindowTheInfoPanelsBracketButtonOpensTheBracketSceneWithThePlayersFinal()
	{
		try
		{
			var panel = RegisterThroughTheTournamentScreen();
			// A day on, the registered panel's countdown to the end of registration gives way to the info panel.
			ServerTime.SetTimestamp(ServerTime.CurrentServerUnixTime + 86400);
			Engine.Run(500, () => panel("_infoController").gameObject.activeSelf, 2);
			((TournamentInfoController)panel("_infoController")).OnBracketClicked();
			Engine.Run(2000, () => UnityEngine.Object.FindObjectOfType<TournamentView>() != null, 2);
			Assert.Equal(SceneName.TournamentBracketScene, MVPStack.Instance.CurrentScene);
			// The final's top cell and its two players' cells; nothing fed it, so the tree stops there
			// (the consolation match, with nobody in it, is hidden).
			var names = UnityEngine.Object.FindObjectsOfType<TournamentCell>().Select(c => ((Text)typeof(TournamentCell).GetField("playerName", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(c)).text).ToList();
			Assert.Equal(3, names.Count);
			Assert.Contains((string)Data("tournament.json")["opponent"]["userName"], names);
			Assert.Contains(SuperNovaModelManager.Instance.Get<Gamer>().Nickname, names);
		}
		finally
		{
			ForgetTheMatch();
		}
	}

	[Fact]
	public void RegisteringThroughTheTournamentScreenShowsTheRegisteredPanelWhoseMatchReadyOpensTheTournamentMatch()
	{
		try
		{
			var registered = (TournamentRegisteredController)RegisterThroughTheTournamentScreen()("_registeredInfoController");
			Assert.True(registered.gameObject.activeSelf);
			Assert.Equal("z-bronze", (string)server.Player(SELLEVAN.LCDSDK.GetAccessToken().Substring("lcd-local.".Length).Split('.')[0])["tournamentEntries"]["t-spring"]["zoneId"]);

			registered.OnMatchReadyClicked();
			AssertTheTournamentMatchIsOpen();
		}
		finally
		{
			ForgetTheMatch();
		}
	}

	[Fact]
	public void TheNextMatchsNotificationShownAtHomeOpensTheTournamentMatchWhoseWinThePanelShowsWithoutLeaguePoints()
	{
		try
		{
			RegisterThroughTheTournamentScreen();
			int lp = (int)Player["gamer"]["pvp"]["lp"];
			// Home's notification bar fetches the registered player's next match, live from its start.
			SceneRouter.ReturnToHomeScene();
			Engine.Run(2000, () => UnityEngine.Object.FindObjectOfType<NotificationView>() != null && UnityEngine.Object.FindObjectOfType<NotificationView>().IsShowing, 2);
			var bar = UnityEngine.Object.FindObjectOfType<NotificationView>();
			Engine.Run(200, () => !bar.IsAnimating, 2);
			bar.OnNotificationClick();
			AssertTheTournamentMatchIsOpen();

			// The match screen's fight; the battle's commanders and cut-ins tapped to the results, whose back (the platoon panel) closes them.
			PvpTests.FightFromTheLeagueList((PvpFightButton)typeof(PvpMatchSceneController).GetField("fightButton", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(TopView<PvpMatchSceneController>()));
			Engine.Run(3000, () => UnityEngine.Object.FindObjectOfType<BattleSceneController>() != null, 2);
			BattleTests.WaitForInput();
			Engine.Run(6000, () =>
			{
				BattleTests.TapCommanders();
				foreach (var cutin in UnityEngine.Object.FindObjectsOfType<EventCutinPopupController>())
					cutin.OnNext();
				return MVPStack.Instance.Peek().Model is PvpResultsPopupModel;
			}, 2);
			TopView<PvpResultsPopupController>().OnBackButton();
			TopView<TournamentEventSceneController>();
			Assert.Equal(lp, (int)Player["gamer"]["pvp"]["lp"]);

			// A minute on, the tournament screen fetches again; a day on, registration ends and the info panel shows the won final.
			AMinuteOn();
			var panel = TheTournamentScreen();
			var info = (TournamentInfoController)panel("_infoController");
			Engine.Run(2000, Settled(() => !info.gameObject.activeSelf && panel("_registeredInfoController").gameObject.activeSelf), 2);
			ServerTime.SetTimestamp(ServerTime.CurrentServerUnixTime + 86400);
			Engine.Run(500, () => info.gameObject.activeSelf, 2);
			Func<string, object> field = name => typeof(TournamentInfoController).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(info);
			Assert.Equal((true, false, false), (((GameObject)field("_youWon")).activeSelf, ((GameObject)field("_youLost")).activeSelf, ((GameObject)field("_beingDetermined")).activeSelf));
			Assert.Equal(BBLocalization.Get("tournament_win_text", "You Won!"), ((Text)field("_winText")).text);
		}
		finally
		{
			ForgetTheMatch();
		}
	}

	[Fact]
	public void TheGoldZonesPremiumFeeOpensTheStoreWhenShortAndIsChargedOnRegistering()
	{
		try
		{
			var panel = ChooseAZone("Gold");
			var zones = (TournamentZoneSelectionController)panel("_zoneController");
			// No premium currency for the fee of 50: the store opens instead, and nothing is registered.
			zones.OnZoneConfirmed();
			var store = TopView<CurrencyPopupController>(true);
			Assert.Null(Player["tournamentEntries"]?["t-spring"]);
			store.Close();

			BuyPremium(50);
			ASCBalance.SyncBalance(false);
			Engine.Run(2000, () => SuperNovaModelManager.Instance.Get<ASCBalance>().Balance == 50, 2);
			zones.OnZoneConfirmed();
			Engine.Run(2000, () => panel("_registeredInfoController").gameObject.activeSelf, 2);
			Assert.Equal("z-gold", (string)Player["tournamentEntries"]["t-spring"]["zoneId"]);
			Assert.Equal(0, (int)Player["asc"]);
		}
		finally
		{
			ForgetTheMatch();
		}
	}

	JObject Player
	{
		get { return server.Player(SELLEVAN.LCDSDK.GetAccessToken().Substring("lcd-local.".Length).Split('.')[0]); }
	}

	/// <summary>
	/// As a player past the PvP tutorial: the tournament screen's intro button, then the named zone's
	/// toggle; gives the screen's panels by name.
	/// </summary>
	Func<string, MonoBehaviour> ChooseAZone(string zone)
	{
		ForgetTheMatch();
		LogInToHome();
		PvpTests.PlayTheTutorialMatch();
		var panel = TheTournamentScreen();
		// Not registered (the server's 28002): the intro panel.
		Engine.Run(2000, () => !panel("_infoController").gameObject.activeSelf, 2);
		Assert.Equal((true, false), (panel("_registrationController").gameObject.activeSelf, panel("_registeredInfoController").gameObject.activeSelf));
		TopView<TournamentEventSceneController>().ShowZoneSelector();
		var nameField = typeof(TournamentZoneListItem).GetField("_name", BindingFlags.NonPublic | BindingFlags.Instance);
		UnityEngine.Object.FindObjectsOfType<TournamentZoneListItem>().Single(z => ((Text)nameField.GetValue(z)).text == zone).OnZoneSelected();
		return panel;
	}

	/// <summary>The tournament's screen, opened as the tournament event's progress; gives its panels by name.</summary>
	static Func<string, MonoBehaviour> TheTournamentScreen()
	{
		SceneRouter.ToEventProgressScene(SuperNovaModelManager.Instance.Get<EventStatus>().GetCurrentTournamentEvent(), "Pvp");
		var screen = TopView<TournamentEventSceneController>();
		return name => (MonoBehaviour)typeof(TournamentEventSceneController).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(screen);
	}

	/// <summary>The free Bronze zone chosen, then the register button.</summary>
	Func<string, MonoBehaviour> RegisterThroughTheTournamentScreen()
	{
		var panel = ChooseAZone("Bronze");
		((TournamentZoneSelectionController)panel("_zoneController")).OnZoneConfirmed();
		Engine.Run(2000, () => panel("_registeredInfoController").gameObject.activeSelf, 2);
		return panel;
	}

	void AssertTheTournamentMatchIsOpen()
	{
		var model = (PvpMatchSceneModel)TopView<PvpMatchSceneController>().StackItem.Model;
		Assert.True(model.IsTournament);
		Assert.Equal((string)Data("tournament.json")["opponent"]["userName"], model.TournamentParams.OpponentName);
	}

	/// <summary>A minute on the device's clock, past the manager's cache of what it fetched (tournament_cache_refresh).</summary>
	static void AMinuteOn()
	{
		foreach (var name in new[] { "_lastTournamentFetch", "_lastMatchFetch", "_lastBracketFetch" })
		{
			var cache = typeof(TournamentManager).GetField(name, BindingFlags.NonPublic | BindingFlags.Static);
			object held = cache.GetValue(null);
			var time = held.GetType().GetField("_lastFetchTime", BindingFlags.NonPublic | BindingFlags.Instance);
			time.SetValue(held, ((DateTime)time.GetValue(held)).AddSeconds(-61));
			cache.SetValue(null, held);
		}
	}

	/// <summary>The manager keeps the fetched match and bracket for the process, which outlives the test's world.</summary>
	static void ForgetTheMatch()
	{
		typeof(TournamentManager).GetProperty("SnovaNextMatch").SetValue(null, null);
		typeof(TournamentManager).GetProperty("SnovaLastBracket").SetValue(null, null);
	}
}

public class ChatTests : GameServerTest
{
	[Fact]
	public void ChatHeaderShowsTheNewestLineOfTheGuildsChat()
	{
		ChatHeader header;
		var guild = LogInWithAGuild(out header);
		Say(guild.ChatChannel, "Kai", "Raid at 8", ServerTime.CurrentServerUnixTime);
		Engine.Run(200, () => Singleton<ChatService>.Instance.GetLastMessage(guild.ChatChannel) != null, 2);
		Engine.Run(2);

		Assert.Equal("Kai: Raid at 8", LastChat(header));
	}

	[Fact]
	public void AnOlderLineFromTheOtherGuildChannelDoesNotReplaceTheShownOne()
	{
		ChatHeader header;
		var guild = LogInWithAGuild(out header);
		int now = ServerTime.CurrentServerUnixTime;
		Say(guild.ChatChannel, "Kai", "Newer", now);
		Say(guild.UgsChannel, "Mia", "Older", now - 60);
		Engine.Run(200, () => Singleton<ChatService>.Instance.GetLastMessage(guild.UgsChannel) != null, 2);
		Engine.Run(2);

		Assert.Equal("Kai: Newer", LastChat(header));
	}

	[Fact]
	public void TheHeadersButtonOpensTheChatPopupWithTheChannelsLinesAndASentLineComesBack()
	{
		ChatHeader header;
		var guild = LogInWithAGuild(out header);
		int now = ServerTime.CurrentServerUnixTime;
		Say(guild.ChatChannel, "Kai", "Raid at 8", now - 60);
		Say(guild.ChatChannel, "Mia", "On my way", now - 30);
		Engine.Run(200, () => Singleton<ChatService>.Instance.GetLastMessage(guild.ChatChannel) != null, 2);
		((BBButton)typeof(ChatHeader).GetField("_chatButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(header)).onClick.Invoke();
		var popup = TopView<ChatPopupController>();
		Func<string> lines = () => ((Text)typeof(ChatPopupController).GetField("lines", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(popup)).text;
		Engine.Run(200, () => lines().Contains("Mia"), 2);
		Assert.Equal("Kai: Raid at 8\nMia: On my way", lines());

		((InputField)typeof(ChatPopupController).GetField("input", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(popup)).text = " Ready ";
		popup.OnSendClick();
		Engine.Run(200, () => lines().EndsWith("Ready"), 2);
		Assert.Equal("Kai: Raid at 8\nMia: On my way\nCommander: Ready", lines());
	}

	/// <summary>
	/// The player makes a guild through the guild screens and goes back home, whose chat header
	/// follows the guild's channels.
	/// </summary>
	Guild LogInWithAGuild(out ChatHeader header)
	{
		// Program.Start drops the old objects without OnDestroy, so PubnubManager's static client
		// would outlive its manager; it is cleared as PubnubManager.OnDestroy does.
		typeof(PubnubManager).GetField("pubnub", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		LogInToHome();
		GuildHomeTests.CreateGuild("Chatters");
		SceneRouter.ReturnToHomeScene();
		Engine.Run(2000, () => UnityEngine.Object.FindObjectOfType<ChatHeader>() != null, 2);
		header = UnityEngine.Object.FindObjectOfType<ChatHeader>();
		Engine.Run(5);
		return SuperNovaModelManager.Instance.Get<Guild>();
	}

	/// <summary>Another member's client sends a line to the channel.</summary>
	static void Say(string channel, string sender, string text, int timestamp)
	{
		new Pubnub("pub", "sub", "", "", false).Publish<string>(channel, new { sender, message = text, timestamp }, null, null);
	}

	static string LastChat(ChatHeader header)
	{
		return ((Text)typeof(ChatHeader).GetField("_lastChat", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(header)).text;
	}
}

public class NotificationTests : GameServerTest
{
	[Fact]
	public void GoingToTheBackgroundSchedulesTheDailyPactReminderOnlyAfterTheOptInAndComingBackClearsIt()
	{
		LogInToHome();
		var adapter = (BridaFen.LocalNotifications.EditorNotificationAdapter)BridaFen.LocalNotifications.NotificationAdapterFactory.GetNotificationAdapter();
		var service = BridaFen.LocalNotifications.NotificationService.instance.gameObject;
		service.SendMessage("OnApplicationPause", true);
		Assert.Empty(adapter.ScheduledNotifications);
		service.SendMessage("OnApplicationPause", false);

		// As the settings' switches store the player's choice.
		BBPrefs.NotificationsEnabled = true;
		BBPrefs.PactNotificationEnabled = true;
		service.SendMessage("OnApplicationPause", true);
		var reminder = adapter.ScheduledNotifications.Single();
		Assert.Equal("Your free pact is ready", reminder.Message);
		Assert.Equal(12, reminder.Time.Hour);
		Assert.True(reminder.Time > DateTime.UtcNow);
		service.SendMessage("OnApplicationPause", false);
		Assert.Empty(adapter.ScheduledNotifications);
	}

	[Fact]
	public void AfterTheRatingPromptIsDeclinedTheNextStandardPactAsksForTheDailyPactReminderWhoseYesTurnsRemindersOn()
	{
		LogInToHome();
		BuyPremium(100);
		SceneRouter.ToGachaScene(1);
		// The first pact's next asks for a rating (on in the master data); never again lets the reminder come next time.
		SinglePact().OnNextClick();
		TopView<RateAppPopupController>().OnNeverShowClicked();
		SinglePact().OnNextClick();

		var popup = TopView<BridaFen.SceneTransitionManager.StandardPopupController>();
		Assert.Equal((string)Data("master.json")["NotificationPopup"]["2"]["Title"], ((StandardPopupDataModel)popup.StackItem.Model).title);
		popup.OnRightButton();
		Assert.True(BBPrefs.NotificationsEnabled);
		Assert.True(BBPrefs.PactNotificationEnabled);
		TopView<GachaSceneController>();
	}

	/// <summary>The gacha's single pact (premium-priced), its cut-in tapped to the results.</summary>
	static GachaResultSceneController SinglePact()
	{
		var gacha = TopView<GachaSceneController>();
		gacha.OnItemSelected(((GachaSceneModel)gacha.StackItem.Model).Gacha.GachaOffers.First(o => o.Id == 11));
		TopView<EventCutinPopupController>();
		var result = UnityEngine.Object.FindObjectOfType<GachaResultSceneController>();
		Engine.Run(2000, () =>
		{
			foreach (var shown in UnityEngine.Object.FindObjectsOfType<EventCutinPopupController>())
				shown.OnNext();
			return !result.overlay.activeSelf;
		}, 2);
		return result;
	}
}
