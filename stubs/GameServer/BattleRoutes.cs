// Stand-in for the game server's battle endpoints (/battle/startBattle, battleCmd, battleForfeit):
// a plain turn rule on small data: each chosen player slot hits the enemy in the same slot (or the
// first one alive) for max(1, atk - def), then each living enemy hits back the same way. The
// winner's team name is the end result; a win adds the reward gold to the gamer (reply's "updated").
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public class BattleRoutes : IRoutes
	{
		public void Register(LocalGameServer s)
		{
			s.Route("POST /battle/startBattle", (user, request, body) =>
			{
				var player = s.Player(user);
				var battle = (JObject)s.Data("battle.json");
				player["battle"] = battle;
				return LocalGameServer.Result(new JObject {
					["playerUnit"] = battle["player"], ["enemyUnit"] = battle["enemy"], ["events"] = new JArray() });
			});
			s.Route("POST /battle/battleCmd", (user, request, body) =>
				LocalGameServer.Result(Command(s.Player(user), (string)body?["battle_cmd"])));
			s.Route("POST /battle/battleForfeit", (user, request, body) =>
			{
				var player = s.Player(user);
				if (player["battle"] == null)
					throw new ServerError(400, 1003001, "no battle");
				var winner = player["battle"]["enemy"]["teamName"];
				player.Remove("battle");
				return LocalGameServer.Result(new JObject {
					["battleEnd"] = true, ["endResult"] = winner, ["endReason"] = "forfeit", ["events"] = new JArray() });
			});
		}

		/// <summary>One turn of the battle kept in the player's state; it ends when a side has no HP left.</summary>
		public static JObject Command(JObject player, string command)
		{
			var battle = player["battle"] as JObject;
			if (battle == null)
				throw new ServerError(400, 1003001, "no battle");
			var mine = (JArray)battle["player"]["characters"];
			var theirs = (JArray)battle["enemy"]["characters"];
			var slots = (command ?? "").Split(',').Select(x => int.TryParse(x, out var i) ? i : 99).ToArray();
			var turns = new JArray();
			for (int slot = 0; slot < slots.Length; slot++)
			{
				if (slots[slot] >= mine.Count || (int)mine[slots[slot]]["curHP"] <= 0)
					continue;
				Hit(turns, "player", slots[slot], mine[slots[slot]], "enemy", theirs, slot);
			}
			for (int i = 0; i < theirs.Count; i++)
			{
				if ((int)theirs[i]["curHP"] > 0)
					Hit(turns, "enemy", i, theirs[i], "player", mine, i);
			}
			bool won = theirs.All(c => (int)c["curHP"] <= 0);
			bool lost = mine.All(c => (int)c["curHP"] <= 0);
			var reply = new JObject {
				["battleData"] = new JObject { ["turns"] = turns },
				["battleEnd"] = won || lost,
				["updatedUnits"] = new JObject {
					[(string)battle["player"]["teamName"]] = new JObject { ["characters"] = mine.DeepClone() },
					[(string)battle["enemy"]["teamName"]] = new JObject { ["characters"] = theirs.DeepClone() } },
				["events"] = new JArray() };
			if (won || lost)
			{
				reply["endResult"] = battle[won ? "player" : "enemy"]["teamName"];
				reply["endReason"] = "complete";
				if (won)
				{
					var gamer = (JObject)player["gamer"];
					gamer["gold"] = (long)gamer["gold"] + (long)(battle["rewardGold"] ?? 0);
					reply["updated"] = new JObject { ["Gamer"] = new JArray(new JObject { ["id"] = gamer["id"], ["gold"] = gamer["gold"] }) };
				}
				player.Remove("battle");
			}
			return reply;
		}

		static void Hit(JArray turns, string team, int index, JToken actor, string targetTeam, JArray targets, int slot)
		{
			var target = slot < targets.Count && (int)targets[slot]["curHP"] > 0
				? targets[slot] : targets.FirstOrDefault(c => (int)c["curHP"] > 0);
			if (target == null)
				return;
			int damage = Math.Max(1, (int)actor["atk"] - (int)target["def"]);
			int from = (int)target["curHP"];
			int hp = Math.Max(0, from - damage);
			target["curHP"] = hp;
			turns.Add(new JObject {
				["actorTeam"] = team, ["index"] = index, ["action"] = "atk",
				["args"] = new JArray { new JArray { new JObject {
					["target"] = targetTeam, ["index"] = targets.IndexOf(target), ["damage"] = damage, ["hp"] = new JObject { ["fromAbs"] = from, ["toAbs"] = hp }, ["success"] = true } } } });
		}
	}
}
