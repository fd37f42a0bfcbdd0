// Game-server stand-in: the tournament endpoints (/tournament/*), from data/tournament.json.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	/// <summary>
	/// Tournaments (data/tournament.json): the tournament and its zones, registering in a zone (its
	/// premium-currency fee charged),
	/// the registered player's next match (against the data's opponent) until its winner is
	/// recorded, and their bracket (the final's winner and loser once it is); and
	/// the game's own sign-up for a tournament event. Registration lives in the player's state.
	/// </summary>
	public class TournamentRoutes : IRoutes
	{
		// The module's error codes that the client tells apart (TournamentManager).
		const int NotRegistered = 28002, NoBracket = 28006, NoSuchTournament = 28001, AlreadyRegistered = 28008, NoNextMatch = 28003;

		public void Register(LocalGameServer s)
		{
			s.Route("GET /tournament/getTournament", (user, request, body) =>
			{
				var tournament = Tournament(s, request.QueryString["tournamentId"]);
				if (tournament == null)
				{
					return Fail(NoSuchTournament, "no such tournament");
				}
				var now = DateTime.UtcNow;
				var reply = (JObject)tournament.DeepClone();
				reply["registrationStartTime"] = now.AddMinutes(-1);
				reply["registrationEndTime"] = now.AddSeconds((int)tournament["registrationOpenSeconds"]);
				return LocalGameServer.Result(reply);
			});
			s.Route("POST /tournament/user/register", (user, request, body) =>
			{
				string tournamentId = request.QueryString["tournamentId"], zoneId = request.QueryString["zoneId"];
				var tournament = Tournament(s, tournamentId);
				if (tournament == null || !tournament["zones"].Any(z => (string)z["id"] == zoneId))
				{
					return Fail(NoSuchTournament, "no such tournament or zone");
				}
				var entries = Entries(s, user);
				if (entries[tournamentId] != null)
				{
					return Fail(AlreadyRegistered, "already registered");
				}
				var zone = tournament["zones"].First(z => (string)z["id"] == zoneId);
				if ((string)zone["registrationFeeItemType"] == "ASC")
				{
					s.ChargePremium(user, (int)zone["registrationFee"]);
				}
				entries[tournamentId] = new JObject { ["zoneId"] = zoneId, ["userData"] = body, ["registeredAt"] = DateTime.UtcNow };
				return LocalGameServer.Result(new JObject());
			});
			s.Route("GET /tournament/user/getNextMatch", (user, request, body) =>
			{
				var entry = Entries(s, user)[request.QueryString["tournamentId"] ?? ""];
				if (entry == null)
				{
					return Fail(NotRegistered, "not registered");
				}
				if (entry["winnerId"] != null)
				{
					return Fail(NoNextMatch, "match played");
				}
				var data = s.Data("tournament.json");
				var start = ((DateTime)entry["registeredAt"]).AddSeconds((int)data["matchStartsInSeconds"]);
				return LocalGameServer.Result(new JObject
				{
					["matchId"] = "m-1", ["bracketId"] = "b-1", ["roundId"] = "r-1", ["roundIndex"] = 1, ["tierIndex"] = 0,
					["zoneId"] = entry["zoneId"],
					["scheduledStartTime"] = start,
					["scheduledEndTime"] = start.AddSeconds((int)data["matchLengthSeconds"]),
					["opponent"] = data["opponent"]
				});
			});
			s.Route("GET /tournament/user/getBrackets", (user, request, body) =>
			{
				var entry = Entries(s, user)[request.QueryString["tournamentId"] ?? ""];
				if (entry == null)
				{
					return Fail(NoBracket, "not entered");
				}
				var data = s.Data("tournament.json");
				var start = ((DateTime)entry["registeredAt"]).AddSeconds((int)data["matchStartsInSeconds"]);
				var end = start.AddSeconds((int)data["matchLengthSeconds"]);
				var gamer = s.Player(user)["gamer"];
				var me = new JObject { ["userId"] = gamer["id"], ["userName"] = gamer["nickname"], ["userData"] = entry["userData"].ToString() };
				var winner = entry["winnerId"];
				var final = new JObject { ["id"] = "m-1", ["scheduledStartTime"] = start, ["scheduledEndTime"] = end, ["users"] = new JArray(me, data["opponent"]),
					["winnerId"] = winner, ["loserId"] = winner == null ? null : (long)winner == (long)gamer["id"] ? data["opponent"]["userId"] : gamer["id"] };
				// Two players: the match for third place has nobody in it.
				var consolation = new JObject { ["id"] = "m-2", ["scheduledStartTime"] = start, ["scheduledEndTime"] = end, ["users"] = new JArray() };
				var round = new JObject { ["id"] = "r-1", ["roundIndex"] = 1, ["startTime"] = start, ["endTime"] = end, ["resultTime"] = end,
					["bracket"] = new JObject { ["id"] = "b-1", ["matchTree"] = final, ["consolationMatch"] = consolation } };
				var zone = new JObject { ["zoneId"] = entry["zoneId"], ["registeredAt"] = entry["registeredAt"], ["rounds"] = new JArray(round) };
				return LocalGameServer.Result(new JObject { ["zones"] = new JArray(zone) });
			});
			s.Route("POST /tournament/createGamerTournament", (user, request, body) =>
			{
				var player = s.Player(user);
				var events = (JArray)(player["tournamentEvents"] ?? (player["tournamentEvents"] = new JArray()));
				if (!events.Any(e => (int)e == (int)body["eventId"]))
				{
					events.Add(body["eventId"]);
				}
				return LocalGameServer.Result(new JObject());
			});
		}

		/// <summary>The end of the player's match in the tournament (the master Tournament's id): its winner on their entry.</summary>
		public static void RecordWinner(LocalGameServer s, JObject player, int tournamentId, bool win)
		{
			string id = (string)s.Data("master.json")["Tournament"][tournamentId.ToString()]?["SnovaTournamentId"];
			var entry = player["tournamentEntries"]?[id ?? ""];
			if (entry != null)
			{
				entry["winnerId"] = win ? player["gamer"]["id"] : s.Data("tournament.json")["opponent"]["userId"];
			}
		}

		static JObject Tournament(LocalGameServer s, string id)
		{
			return (JObject)s.Data("tournament.json")["tournaments"].FirstOrDefault(t => (string)t["id"] == id);
		}

		static JObject Entries(LocalGameServer s, string user)
		{
			var player = s.Player(user);
			return (JObject)(player["tournamentEntries"] ?? (player["tournamentEntries"] = new JObject()));
		}

		static JObject Fail(int errorCode, string reason)
		{
			return new JObject { ["success"] = false, ["errorCode"] = errorCode, ["reason"] = reason };
		}
	}
}
