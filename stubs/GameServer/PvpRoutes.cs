// The game server's PvP endpoints: matching (/pvp/start, present, cancel), the match (ready,
// act, idle, emotion, forfeit) and the player's PvP status. The opponent comes from data/pvp.json.
// While a player is matching, the server sends on the match's channel over PubNub (the stand-in's
// bus) as the real server does: "ack-presence" and "heartbeat-matching" until the client answers
// /pvp/present, then "start-game" with both decks; a forfeit ends the game with "end-game" and
// the result, and moves the player's league points.
using System;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using PubNubMessaging.Core;

namespace GameServer
{
	public class PvpRoutes : IRoutes
	{
		const int Matching = 1, Playing = 2;
		static readonly Pubnub bus = new Pubnub("server", "server", "", "", false);

		public void Register(LocalGameServer s)
		{
			s.Route("POST /pvp/start", (user, request, body) =>
			{
				var player = s.Player(user);
				var battle = Battle(player);
				if (!string.IsNullOrEmpty((string)battle["current_battle"]))
				{
					return LocalGameServer.Result(new JObject { ["pvpBattle"] = battle.DeepClone() });
				}
				string channel = "pvp-" + user + "-" + Guid.NewGuid().ToString("N").Substring(0, 8);
				battle["channel_id"] = channel;
				battle["state"] = Matching;
				battle["league"] = body["leagueId"] ?? 0;
				Task.Run(() => CallWhileMatching(s, player, channel));
				return LocalGameServer.Result(new JObject { ["client_id"] = channel, ["pvpBattle"] = battle.DeepClone() });
			});
			s.Route("POST /pvp/present", (user, request, body) =>
			{
				var player = s.Player(user);
				var battle = Battle(player);
				if ((int?)battle["state"] == Matching)
				{
					StartGame(s, player, battle);
				}
				return LocalGameServer.Result(new JObject());
			});
			s.Route("POST /pvp/cancel", (user, request, body) =>
			{
				var battle = Battle(s.Player(user));
				if ((int?)battle["state"] == Matching)
				{
					battle["state"] = 0;
					battle["channel_id"] = null;
				}
				return LocalGameServer.Result(new JObject());
			});
			s.Route("POST /pvp/forfeit", (user, request, body) =>
			{
				var player = s.Player(user);
				var battle = Battle(player);
				if ((int?)battle["state"] != Playing)
				{
					throw new ServerError(400, 0, "no battle");
				}
				EndGame(s, player, battle, false);
				return LocalGameServer.Result(new JObject());
			});
			s.Route("GET /pvp/status", (user, request, body) =>
			{
				var player = s.Player(user);
				return LocalGameServer.Result(new JObject { ["pvpStats"] = Pvp(player).DeepClone(), ["pvpBattle"] = Battle(player).DeepClone() });
			});
			// The opponent from the data file plays no moves of its own: the turn calls are taken.
			foreach (var call in new[] { "ready", "act", "idle", "emotion" })
			{
				s.Route("POST /pvp/" + call, (user, request, body) => LocalGameServer.Result(new JObject()));
			}
		}

		static JObject Pvp(JObject player)
		{
			var gamer = (JObject)player["gamer"];
			if (gamer["pvp"] == null)
			{
				gamer["pvp"] = new JObject { ["currentLeague"] = 1, ["highestLeague"] = 1, ["lp"] = 0, ["totalBattles"] = 0, ["totalBattlesWon"] = 0, ["consecutiveBattlesWon"] = 0 };
			}
			return (JObject)gamer["pvp"];
		}

		static JObject Battle(JObject player)
		{
			if (player["pvpBattle"] == null)
			{
				player["pvpBattle"] = new JObject { ["_id"] = player["gamer"]["id"], ["current_battle"] = null, ["channel_id"] = null };
			}
			return (JObject)player["pvpBattle"];
		}

		/// <summary>Calls the client on the channel every half second until it answers or stops matching (at most a minute).</summary>
		static async Task CallWhileMatching(LocalGameServer s, JObject player, string channel)
		{
			for (int i = 0; i < 120; i++)
			{
				await Task.Delay(500).ConfigureAwait(false);
				var battle = Battle(player);
				if ((string)battle["channel_id"] != channel || (int?)battle["state"] != Matching)
				{
					return;
				}
				Send(channel, new JObject { ["event_name"] = "ack-presence" });
				Send(channel, new JObject { ["event_name"] = "heartbeat-matching" });
			}
		}

		static void StartGame(LocalGameServer s, JObject player, JObject battle)
		{
			var opponent = (JObject)s.Data("pvp.json")["opponents"][0];
			string me = (string)player["gamer"]["id"], them = (string)opponent["id"];
			string gameId = Guid.NewGuid().ToString("N");
			battle["state"] = Playing;
			battle["current_battle"] = gameId;
			battle["opponent"] = opponent;
			var decks = new JObject
			{
				[me] = new JObject { ["nickname"] = player["gamer"]["nickname"], ["team"] = me, ["league"] = Pvp(player)["currentLeague"], ["characters"] = new JArray() },
				[them] = opponent["deck"].DeepClone(),
			};
			Send((string)battle["channel_id"], new JObject
			{
				["event_name"] = "start-game",
				["game"] = Game(gameId, "battle", player, opponent),
				["state"] = new JObject
				{
					["matching"] = new JObject { [me] = new JObject { ["opponentGamerId"] = opponent["id"], ["leagueId"] = battle["league"] } },
					["state"] = new JObject { ["decks"] = decks, ["firstAttacker"] = me, ["isLivePlayer"] = false, ["battleWinners"] = new JArray() },
				},
			});
		}

		/// <summary>Ends the game: the player's LP, battle counts and win streak move; the result goes out on the channel.</summary>
		static void EndGame(LocalGameServer s, JObject player, JObject battle, bool win)
		{
			var rules = s.Data("pvp.json");
			var pvp = Pvp(player);
			int before = (int)pvp["lp"];
			int after = win ? before + (int)rules["lpWin"] : Math.Max(0, before - (int)rules["lpLoss"]);
			pvp["lp"] = after;
			pvp["totalBattles"] = (int)pvp["totalBattles"] + 1;
			pvp["totalBattlesWon"] = (int)pvp["totalBattlesWon"] + (win ? 1 : 0);
			pvp["consecutiveBattlesWon"] = win ? (int)pvp["consecutiveBattlesWon"] + 1 : 0;
			string me = (string)player["gamer"]["id"];
			var opponent = (JObject)battle["opponent"];
			Send((string)battle["channel_id"], new JObject
			{
				["event_name"] = "end-game",
				["game"] = Game((string)battle["current_battle"], "end", player, opponent),
				["state"] = new JObject
				{
					["battleResult"] = new JObject
					{
						[me] = new JObject
						{
							["rankBefore"] = before, ["rankAfter"] = after, ["win"] = win, ["winStreakAfter"] = pvp["consecutiveBattlesWon"],
							["total_battles"] = pvp["totalBattles"], ["total_battles_won"] = pvp["totalBattlesWon"],
							["fromLeague"] = pvp["currentLeague"], ["toLeague"] = pvp["currentLeague"],
						},
					},
				},
			});
			battle["state"] = 0;
			battle["current_battle"] = null;
		}

		static JObject Game(string id, string phase, JObject player, JObject opponent)
		{
			return new JObject { ["id"] = id, ["phase"] = phase, ["battle"] = 1, ["turn"] = 1, ["members"] = new JArray(player["gamer"]["id"], opponent["id"]) };
		}

		static void Send(string channel, JObject message)
		{
			bus.Publish<string>(channel, message, null, null);
		}
	}
}
