// Stand-in for the game server's battle endpoints (/battle/startBattle, battleCmd, battleForfeit):
// the stage's battle (its contextBattle) between the player's unit and the enemy unit it moved
// onto, on a plain turn rule: each chosen player slot hits the enemy in the same slot (or the
// first one alive) for max(1, atk - def), then each living enemy hits back the same way. The
// winner's team name is the end result; a win adds the reward gold of data/battle.json to the
// gamer. The end writes the HP back to the stage's units (a lost battle is the player's unit
// fallen; with no unit left the stage is lost), clears contextBattle and sends the stage back.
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
				var stage = player["gamerCurrentStage"] as JObject;
				if (stage == null || stage["contextBattle"] == null || (int)stage["contextBattle"]["tileId"] == 0)
					throw new ServerError(400, 1003001, "no battle");
				var enemy = stage["units"][(string)stage["contextBattle"]["enemyId"]];
				var battle = new JObject { ["rewardGold"] = s.Data("battle.json")["rewardGold"],
					["player"] = Deck("player", stage["units"][(string)stage["contextBattle"]["playerId"]]), ["enemy"] = Deck("enemy", enemy) };
				player["battle"] = battle;
				return LocalGameServer.Result(new JObject {
					["playerUnit"] = battle["player"], ["enemyUnit"] = battle["enemy"], ["events"] = new JArray(), ["enemySpawnId"] = enemy["spawnId"] });
			});
			s.Route("POST /battle/battleCmd", (user, request, body) =>
			{
				var player = s.Player(user);
				var battle = player["battle"];
				var reply = Command(player, (string)body?["battle_cmd"]);
				if ((bool)reply["battleEnd"])
					EndStageBattle(player, (JObject)battle, reply);
				return LocalGameServer.Result(reply);
			});
			s.Route("POST /battle/battleForfeit", (user, request, body) =>
			{
				var player = s.Player(user);
				if (player["battle"] == null)
					throw new ServerError(400, 1003001, "no battle");
				var battle = (JObject)player["battle"];
				player.Remove("battle");
				var reply = new JObject {
					["battleEnd"] = true, ["endResult"] = battle["enemy"]["teamName"], ["endReason"] = "forfeit", ["events"] = new JArray() };
				EndStageBattle(player, battle, reply);
				return LocalGameServer.Result(reply);
			});
		}

		/// <summary>A stage unit as a battle deck: its characters, leader first.</summary>
		static JObject Deck(string team, JToken unit)
		{
			var characters = ((JObject)unit["chars"]).PropertyValues().OrderBy(c => (int)c["id"] != (int)unit["leaderId"]).Select(c => new JObject {
				["id"] = c["id"], ["charId"] = c["charId"], ["curHP"] = c["curHP"], ["hp"] = c["maxHP"], ["atk"] = c["atk"], ["def"] = c["def"] });
			return new JObject { ["nickname"] = team, ["teamName"] = team, ["characters"] = new JArray(characters) };
		}

		/// <summary>The battle's end on the stage: the HP back to its units, contextBattle cleared, the stage sent back.</summary>
		static void EndStageBattle(JObject player, JObject battle, JObject reply)
		{
			var stage = (JObject)player["gamerCurrentStage"];
			var context = stage["contextBattle"];
			bool won = (string)reply["endResult"] == (string)battle["player"]["teamName"];
			foreach (var (side, unitId) in new[] { ("player", context["playerId"]), ("enemy", context["enemyId"]) })
			{
				foreach (var c in battle[side]["characters"])
				{
					bool fallen = side == "player" ? !won : won;
					stage["units"][(string)unitId]["chars"][(string)c["id"]]["curHP"] = fallen ? 0 : c["curHP"];
				}
			}
			stage["contextBattle"] = new JObject { ["tileId"] = 0 };
			if (!((JObject)stage["units"]).PropertyValues().Any(u => (int)u["team"] == 1 && CampaignRoutes.Alive(u)))
			{
				stage["st"] = "result";
				stage["state"] = 2;
			}
			var updated = reply["updated"] as JObject ?? new JObject();
			updated["GamerCurrentStage"] = new JArray(stage.DeepClone());
			reply["updated"] = updated;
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
