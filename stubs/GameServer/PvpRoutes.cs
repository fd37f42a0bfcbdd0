// The game server's PvP endpoints: matching (/pvp/start, present, cancel), the match (ready,
// act, idle, emotion, forfeit) and the player's PvP status. The opponent comes from data/pvp.json,
// the player's squad from data/battle.json.
// While a player is matching, the server sends on the match's channel over PubNub (the stand-in's
// bus) as the real server does: "ack-presence" and "heartbeat-matching" until the client answers
// /pvp/present, then "start-game" with both decks; a forfeit ends the game with "end-game", the
// end reason "forfeit" and the result, and moves the player's league points and league (master
// data PvpLeague ranges).
// A game started with a tournament id (the master Tournament's) is that tournament's match: its
// end records the winner on the player's tournament entry and moves no league points.
// Each /pvp/act or /pvp/idle of the player closes the turn with "next-round" (both sides'
// commands): the opponent picks its first commander every turn, and each side's pick deals
// max(1, atk - def) to the other's; after the data's number of turns the side that dealt more wins
// ("end-game", a tie goes to the opponent), and a game where the player only idled is abandoned
// ("abandon-game"). /pvp/start spends the energy asked for; /pvp/ready and /pvp/emotion answer
// only while a game is played (the opponent is no live player: the emotion is kept, not relayed);
// the first /pvp/ready opens turn 1 with "next-round" and no command on either side (the coin toss).
// /purchase/pvpEnergy refills the battle energy for premium currency, at the price of the master
// Purchase row the client reads (PurchaseType.FillBattleEnergy).
using System;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using PubNubMessaging.Core;

namespace GameServer
{
	public class PvpRoutes : IRoutes
	{
		const int Matching = 1, Playing = 2;
		const string FillBattleEnergyPurchase = "2";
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
				var gamer = (JObject)player["gamer"];
				int energy = (int?)body?["energy"] ?? 0;
				if ((int)gamer["battleEnergy"] < energy)
				{
					throw new ServerError(400, 0, "not enough battle energy");
				}
				gamer["battleEnergy"] = (int)gamer["battleEnergy"] - energy;
				string channel = "pvp-" + user + "-" + Guid.NewGuid().ToString("N").Substring(0, 8);
				battle["channel_id"] = channel;
				battle["state"] = Matching;
				battle["league"] = body["leagueId"] ?? 0;
				battle["tournament"] = body["tournamentId"] ?? 0;
				Task.Run(() => CallWhileMatching(s, player, channel));
				return LocalGameServer.Result(new JObject
				{
					["client_id"] = channel, ["pvpBattle"] = battle.DeepClone(),
					["updated"] = new JObject { ["Gamer"] = new JArray(new JObject { ["id"] = gamer["id"], ["battleEnergy"] = gamer["battleEnergy"] }) },
				});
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
				EndGame(s, player, battle, false, "forfeit");
				return LocalGameServer.Result(new JObject());
			});
			s.Route("GET /pvp/status", (user, request, body) =>
			{
				var player = s.Player(user);
				return LocalGameServer.Result(new JObject { ["pvpStats"] = Pvp(player).DeepClone(), ["pvpBattle"] = Battle(player).DeepClone() });
			});
			s.Route("POST /pvp/act", (user, request, body) => Turn(s, user, body, body["action"]));
			s.Route("POST /pvp/idle", (user, request, body) => Turn(s, user, body, null));
			s.Route("POST /pvp/ready", (user, request, body) =>
			{
				var battle = PlayedGame(s, user);
				if ((bool?)battle["ready"] != true)
				{
					// The opponent is ready at once, so the first round opens: no side's command yet (the coin toss).
					NextRound(battle, s.Player(user), 1, new JArray(), new JArray(), false);
				}
				battle["ready"] = true;
				return LocalGameServer.Result(new JObject());
			});
			s.Route("POST /pvp/emotion", (user, request, body) =>
			{
				var battle = PlayedGame(s, user);
				battle["emotion"] = (int?)body?["emotion"] ?? throw new ServerError(400, 0, "no emotion");
				return LocalGameServer.Result(new JObject());
			});
			s.Route("POST /purchase/pvpEnergy", (user, request, body) =>
			{
				var player = s.Player(user);
				s.ChargePremium(user, (int)s.Data("master.json")["Purchase"][FillBattleEnergyPurchase]["AscCost"]);
				var gamer = (JObject)player["gamer"];
				gamer["battleEnergy"] = player["gamerSync"]["maxBattleEnergy"];
				return LocalGameServer.Result(new JObject { ["updated"] = new JObject { ["Gamer"] = new JArray(new JObject { ["id"] = gamer["id"], ["battleEnergy"] = gamer["battleEnergy"] }) } });
			});
		}

		/// <summary>The player's game being played; 400 when there is none.</summary>
		static JObject PlayedGame(LocalGameServer s, string user)
		{
			var battle = Battle(s.Player(user));
			if ((int?)battle["state"] != Playing)
			{
				throw new ServerError(400, 0, "no battle");
			}
			return battle;
		}

		/// <summary>Closes the current turn with the player's command (null: idle) and the opponent's.</summary>
		static JObject Turn(LocalGameServer s, string user, JObject body, JToken action)
		{
			var player = s.Player(user);
			var battle = PlayedGame(s, user);
			int turn = (int)battle["turn"];
			if ((int?)body?["turn"] != turn)
			{
				throw new ServerError(400, 0, "not turn " + body?["turn"] + ", turn " + turn);
			}
			string me = (string)player["gamer"]["id"], them = (string)battle["opponent"]["id"];
			var decks = battle["game_state"]["state"]["decks"];
			var mine = (JArray)decks[me]["characters"];
			var theirs = (JArray)decks[them]["characters"];
			var opponentAction = new JObject { ["cmd"] = 0, ["skillCmd"] = -1 };
			int pick = (int?)action?["cmd"] ?? -1;
			if (action != null)
			{
				battle["acted"] = (int)battle["acted"] + 1;
				if (pick >= 0 && pick < mine.Count)
				{
					battle["dealt"] = (int)battle["dealt"] + Damage(mine[pick], theirs[0]);
				}
			}
			battle["taken"] = (int)battle["taken"] + Damage(theirs[0], pick >= 0 && pick < mine.Count ? mine[pick] : mine[0]);
			if (turn >= (int)s.Data("pvp.json")["turns"])
			{
				if ((int)battle["acted"] > 0)
				{
					EndGame(s, player, battle, (int)battle["dealt"] > (int)battle["taken"], "complete");
				}
				else
				{
					var abandon = (JObject)battle["game_state"].DeepClone();
					Send((string)battle["channel_id"], new JObject { ["event_name"] = "abandon-game", ["game"] = Game((string)battle["current_battle"], "abandon", turn + 1, player, (JObject)battle["opponent"]), ["state"] = abandon });
					battle["state"] = 0;
					battle["current_battle"] = null;
				}
				return LocalGameServer.Result(new JObject());
			}
			battle["turn"] = turn + 1;
			NextRound(battle, player, turn + 1, action == null ? new JArray() : new JArray(action.DeepClone()), new JArray(opponentAction),
				action != null && (bool?)action["animationRound"] == true);
			return LocalGameServer.Result(new JObject());
		}

		/// <summary>Opens the turn with "next-round": the game's state with both sides' commands of the closed turn.</summary>
		static void NextRound(JObject battle, JObject player, int turn, JArray mine, JArray theirs, bool animationRound)
		{
			var state = (JObject)battle["game_state"].DeepClone();
			state["commands"] = new JObject
			{
				[(string)player["gamer"]["id"]] = new JObject { ["inputs"] = mine },
				[(string)battle["opponent"]["id"]] = new JObject { ["inputs"] = theirs },
			};
			state["animationRound"] = animationRound;
			Send((string)battle["channel_id"], new JObject { ["event_name"] = "next-round", ["game"] = Game((string)battle["current_battle"], "battle", turn, player, (JObject)battle["opponent"]), ["state"] = state });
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
				[me] = new JObject { ["nickname"] = player["gamer"]["nickname"], ["teamName"] = me, ["pvpLeagueId"] = Pvp(player)["currentLeague"], ["characters"] = s.Data("battle.json")["player"]["characters"].DeepClone() },
				[them] = opponent["deck"].DeepClone(),
			};
			battle["turn"] = 1;
			battle["ready"] = false;
			battle["acted"] = 0;
			battle["dealt"] = 0;
			battle["taken"] = 0;
			battle["game_state"] = new JObject
			{
				["matching"] = new JObject { [me] = new JObject { ["opponentGamerId"] = opponent["id"], ["leagueId"] = battle["league"] } },
				["state"] = new JObject { ["decks"] = decks, ["firstAttacker"] = me, ["isLivePlayer"] = false, ["battleWinners"] = new JArray() },
			};
			Send((string)battle["channel_id"], new JObject
			{
				["event_name"] = "start-game",
				["game"] = Game(gameId, "battle", 1, player, opponent),
				["state"] = battle["game_state"].DeepClone(),
			});
		}

		/// <summary>Ends the game for the reason given: the player's LP (not in a tournament's match, whose winner goes on the entry), battle counts and win streak move; the result goes out on the channel.</summary>
		static void EndGame(LocalGameServer s, JObject player, JObject battle, bool win, string endReason)
		{
			var rules = s.Data("pvp.json");
			var pvp = Pvp(player);
			int before = (int)pvp["lp"];
			int tournament = (int?)battle["tournament"] ?? 0;
			int after = tournament > 0 ? before : win ? before + (int)rules["lpWin"] : Math.Max(0, before - (int)rules["lpLoss"]);
			pvp["lp"] = after;
			pvp["totalBattles"] = (int)pvp["totalBattles"] + 1;
			pvp["totalBattlesWon"] = (int)pvp["totalBattlesWon"] + (win ? 1 : 0);
			pvp["consecutiveBattlesWon"] = win ? (int)pvp["consecutiveBattlesWon"] + 1 : 0;
			int fromLeague = (int)pvp["currentLeague"], toLeague = League(s, after) ?? fromLeague;
			pvp["currentLeague"] = toLeague;
			pvp["highestLeague"] = Math.Max((int)pvp["highestLeague"], toLeague);
			if (tournament > 0)
			{
				TournamentRoutes.RecordWinner(s, player, tournament, win);
			}
			string me = (string)player["gamer"]["id"];
			var opponent = (JObject)battle["opponent"];
			var state = (JObject)(battle["game_state"] ?? new JObject()).DeepClone();
			// The last round plays as an animation round whose battle data carries the end, as the client reads it.
			state["animationRound"] = true;
			state["battleData"] = new JObject { ["battleEnd"] = true, ["endResult"] = win ? me : (string)opponent["id"], ["endReason"] = endReason };
			state["battleResult"] = new JObject
			{
				[me] = new JObject
				{
					["rankBefore"] = before, ["rankAfter"] = after, ["win"] = win, ["winStreakAfter"] = pvp["consecutiveBattlesWon"],
					["total_battles"] = pvp["totalBattles"], ["total_battles_won"] = pvp["totalBattlesWon"],
					["fromLeague"] = fromLeague, ["toLeague"] = toLeague,
					["lpDetail"] = new JObject { ["total"] = after - before, ["baseWin"] = rules["lpWin"], ["baseLose"] = rules["lpLoss"], ["liveMatchBonus"] = 0, ["roundKOBonus"] = 0, ["multiplier"] = 1 },
				},
			};
			Send((string)battle["channel_id"], new JObject
			{
				["event_name"] = "end-game",
				["game"] = Game((string)battle["current_battle"], "end", ((int?)battle["turn"] ?? 0) + 1, player, opponent),
				["state"] = state,
			});
			battle["state"] = 0;
			battle["current_battle"] = null;
		}

		static int Damage(JToken attacker, JToken defender)
		{
			return Math.Max(1, (int)attacker["atk"] - (int)defender["def"]);
		}

		static JObject Game(string id, string phase, int turn, JObject player, JObject opponent)
		{
			return new JObject { ["id"] = id, ["phase"] = phase, ["battle"] = 1, ["turn"] = turn, ["members"] = new JArray(player["gamer"]["id"], opponent["id"]) };
		}

		/// <summary>The master data league whose LP range holds lp; null when none does.</summary>
		static int? League(LocalGameServer s, int lp)
		{
			foreach (var league in ((JObject)s.Data("master.json")["PvpLeague"]).Properties())
			{
				if ((int)league.Value["StartLP"] <= lp && lp <= (int)league.Value["EndLP"])
				{
					return (int)league.Value["Id"];
				}
			}
			return null;
		}

		static void Send(string channel, JObject message)
		{
			bus.Publish<string>(channel, message, null, null);
		}
	}
}
