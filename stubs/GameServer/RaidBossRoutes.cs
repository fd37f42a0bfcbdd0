// Stand-in for the game server's raid boss endpoints (/raidboss/list, claim, remove, share,
// startBattle, battleCmd, battleForfeit; /purchase/rbBattleEnergy). The player's raid bosses and
// the raid event's id (its record is the login's event status) come from data/raidboss.json (the
// bosses are found at the first call, when those without a time are made), and a boss found on a
// stage's map (CampaignRoutes) joins them; the fight uses the player's deck of data/battle.json
// against the boss, on the turn rule of BattleRoutes. A boss with no HP left can be claimed once;
// its finisher is the one who took its last HP. A fight ends when the boss falls (defeated_by_us),
// when its escape turns run out (out_of_turns) or when the player's squad falls.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public class RaidBossRoutes : IRoutes
	{
		public void Register(LocalGameServer s)
		{
			s.Route("GET /raidboss/list", (user, request, body) => List(s, user));
			s.Route("POST /raidboss/claim", (user, request, body) =>
				LocalGameServer.Result(Claim(s, s.Player(user), Bosses(s, user), body?["raidBossesIds"] as JArray)));
			s.Route("POST /raidboss/remove", (user, request, body) =>
				LocalGameServer.Result(Remove(s, s.Player(user), Bosses(s, user), body?["raidBossesIds"] as JArray)));
			s.Route("POST /raidboss/share", (user, request, body) =>
			{
				var boss = Boss(s, user, (string)body?["rbId"]);
				boss["canBeShared"] = false;
				return LocalGameServer.Result(new JObject { ["sharedWith"] = new JArray() });
			});
			s.Route("POST /raidboss/startBattle", (user, request, body) => Start(s, user, body));
			s.Route("POST /raidboss/battleCmd", (user, request, body) =>
				LocalGameServer.Result(Command(s, s.Player(user), (string)body?["battle_cmd"])));
			s.Route("POST /raidboss/battleForfeit", (user, request, body) =>
			{
				var player = s.Player(user);
				var boss = Fighting(player, s);
				player.Remove("raidBattle");
				return LocalGameServer.Result(new JObject {
					["battleEnd"] = true, ["endResult"] = "enemy", ["endReason"] = "forfeit", ["raidBossInstance"] = boss.DeepClone(), ["events"] = new JArray() });
			});
			s.Route("POST /purchase/rbBattleEnergy", (user, request, body) =>
			{
				var player = s.Player(user);
				s.ChargePremium(user, (int)s.Data("master.json")["Purchase"]["20"]["AscCost"]);
				player["gamer"]["raidBossEnergy"] = player["gamerSync"]["maxRaidBossBattleEnergy"];
				return Updated(player, new JObject());
			});
		}

		/// <summary>The bosses found and the event status as the login sends it, with the live raid event (the reply's sync replaces the client's).</summary>
		static JObject List(LocalGameServer s, string user)
		{
			return LocalGameServer.Result(new JObject {
				["raidBossList"] = Bosses(s, user),
				["eventStatus"] = s.LoginState(user)["eventStatus"] });
		}

		static JObject Bosses(LocalGameServer s, string user)
		{
			var player = s.Player(user);
			if (player["raidBosses"] == null)
			{
				var bosses = (JObject)s.Data("raidboss.json")["raidBossList"];
				foreach (var boss in bosses.PropertyValues().Where(b => b["createdAt"] == null))
					boss["createdAt"] = s.Now.ToUnixTimeSeconds();
				player["raidBosses"] = bosses;
			}
			return (JObject)player["raidBosses"];
		}

		/// <summary>A raid boss of the master RaidBoss row found by the player, its scout: at its full HP, among the player's bosses.</summary>
		public static JObject Found(LocalGameServer s, string user, int raidBossId)
		{
			var bosses = Bosses(s, user);
			int n = bosses.Count + 1;
			while (bosses["rb" + n] != null)
				n++;
			var boss = new JObject {
				["id"] = "rb" + n, ["defId"] = raidBossId, ["hp"] = s.Data("master.json")["RaidBoss"][raidBossId.ToString()]["Hp"],
				["createdAt"] = s.Now.ToUnixTimeSeconds(), ["scoutId"] = s.Player(user)["gamer"]["id"],
				["finisherId"] = 0, ["mvpId"] = 0, ["juniorMvpId"] = 0, ["attackers"] = new JObject() };
			bosses[(string)boss["id"]] = boss;
			return boss;
		}

		static JObject Boss(LocalGameServer s, string user, string id)
		{
			var boss = id == null ? null : Bosses(s, user)[id];
			if (boss == null)
				throw new ServerError(400, 1003005, "raid boss not available");
			return (JObject)boss;
		}

		public static JObject Claim(LocalGameServer s, JObject player, JObject bosses, JArray ids)
		{
			var reply = Claimed(player);
			foreach (var id in ids ?? new JArray())
			{
				var boss = bosses[(string)id];
				if (boss == null || (int)(boss["hp"] ?? 0) > 0)
					throw new ServerError(400, 1003010, "raid boss not finished");
				Take(s, player, reply, (JObject)boss);
			}
			return reply;
		}

		/// <summary>Removes the bosses; one defeated in the meantime is claimed instead, as the client expects.</summary>
		public static JObject Remove(LocalGameServer s, JObject player, JObject bosses, JArray ids)
		{
			var reply = Claimed(player);
			foreach (var id in ids ?? new JArray())
			{
				var boss = bosses[(string)id] as JObject;
				if (boss != null && (int)(boss["hp"] ?? 0) <= 0)
					Take(s, player, reply, boss);
				else
					bosses.Remove((string)id);
			}
			return reply;
		}

		static JObject Claimed(JObject player)
		{
			return new JObject {
				["claimedRaidBossesIds"] = new JArray(), ["mvpRaidBossesIds"] = new JArray(), ["juniorMvpRaidBossesIds"] = new JArray(),
				["guildBonusRaidBossesIds"] = new JArray(),
				["updated"] = new JObject { ["Gamer"] = new JArray(new JObject { ["id"] = player["gamer"]["id"] }) } };
		}

		/// <summary>
		/// Takes a defeated boss: the gamer gets the master data's rewards of each role they had
		/// (scout, finisher, attacker, mvp, junior mvp; social on a shared boss with enough
		/// attackers), as the client's RaidBossInstance.GetEarnedRewardTypes lists them, and the
		/// roles' event points go to the raid event's score.
		/// </summary>
		static void Take(LocalGameServer s, JObject player, JObject reply, JObject boss)
		{
			long me = (long)(player["gamer"]["id"] ?? 0);
			var id = (string)boss["id"];
			((JArray)reply["claimedRaidBossesIds"]).Add(id);
			if ((long)(boss["mvpId"] ?? 0) == me)
				((JArray)reply["mvpRaidBossesIds"]).Add(id);
			if ((long)(boss["juniorMvpId"] ?? 0) == me)
				((JArray)reply["juniorMvpRaidBossesIds"]).Add(id);
			var master = s.Data("master.json");
			var def = master["RaidBoss"][(string)boss["defId"]];
			var attackers = (JObject)boss["attackers"] ?? new JObject();
			var roles = new[] {
				("Scout", (long)(boss["scoutId"] ?? 0) == me), ("Finisher", (long)(boss["finisherId"] ?? 0) == me),
				("Assist", attackers[me.ToString()] != null),
				("Social", (int)(def["ShareableBy"] ?? 0) != 0 && attackers.Count >= (int)(def["SocialBonusUserCount"] ?? 0)),
				("Mvp", (long)(boss["mvpId"] ?? 0) == me), ("JuniorMvp", (long)(boss["juniorMvpId"] ?? 0) == me) };
			var gamer = (JObject)player["gamer"];
			var changed = (JObject)reply["updated"]["Gamer"][0];
			double ep = 0;
			foreach (var (role, earned) in roles.Where(r => r.Item2))
			{
				long rewardId = (long)(double)(def[role + "RewardId"] ?? 0);
				foreach (var reward in master["Reward"].Where(r => (long)r["RewardId"] == rewardId))
					RosterRoutes.Grant(s, gamer, (int)reward["ProductType"], (int)reward["ProductId"], (int)reward["Quantity"], changed);
				ep += (int)(def["WinEventPoints"] ?? 0) * (double)(def[role + "Multiplier"] ?? 0);
			}
			var eventId = (string)s.Data("raidboss.json")["event"]["id"];
			var events = (JObject)(gamer["events"] ?? (gamer["events"] = new JObject()));
			var data = (JObject)(events[eventId] ?? (events[eventId] = new JObject { ["eventId"] = int.Parse(eventId), ["score"] = 0 }));
			data["score"] = (long)data["score"] + (long)ep;
			changed["events"] = new JObject { [eventId] = data.DeepClone() };
			boss.Parent.Remove();
		}

		/// <summary>Pays the battle energy and sets the player's deck against the boss; a boss no longer alive answers its end reason.</summary>
		static JObject Start(LocalGameServer s, string user, JObject body)
		{
			var player = s.Player(user);
			var boss = Boss(s, user, (string)body?["raidBossInstanceId"]);
			var master = s.Data("master.json")["RaidBoss"][(string)boss["defId"]];
			if ((int)boss["hp"] <= 0)
				return LocalGameServer.Result(new JObject { ["endReason"] = "defeated_by_other_player", ["raidBossInstance"] = boss.DeepClone() });
			if ((long)boss["createdAt"] + (int)master["TimeLimitInMin"] * 60 <= s.Now.ToUnixTimeSeconds())
				return LocalGameServer.Result(new JObject { ["endReason"] = "expired", ["raidBossInstance"] = boss.DeepClone() });
			var gamer = (JObject)player["gamer"];
			int cost = Math.Max(1, (int?)body["battleEnergy"] ?? 1);
			int energy = (int?)gamer["raidBossEnergy"] ?? (int)player["gamerSync"]["maxRaidBossBattleEnergy"];
			if (energy < cost)
				throw new ServerError(400, 0, "not enough raid boss energy");
			gamer["raidBossEnergy"] = energy - cost;
			var data = s.Data("raidboss.json")["boss"];
			var enemy = new JObject { ["nickname"] = master["Name"], ["teamName"] = "enemy", ["characters"] = new JArray(new JObject {
				["id"] = 100, ["charId"] = boss["defId"], ["curHP"] = boss["hp"], ["hp"] = master["Hp"], ["atk"] = data["atk"], ["def"] = data["def"], ["isRaidBoss"] = true }) };
			var deck = s.Data("battle.json")["player"];
			player["raidBattle"] = new JObject { ["id"] = boss["id"], ["turns"] = 0, ["player"] = deck, ["enemy"] = enemy };
			return Updated(player, new JObject {
				["playerUnit"] = deck.DeepClone(), ["enemyUnit"] = enemy.DeepClone(), ["events"] = new JArray(),
				["raidBossInitInstance"] = new JObject { ["id"] = boss["id"], ["defId"] = boss["defId"], ["currentHp"] = boss["hp"] } });
		}

		static JObject Fighting(JObject player, LocalGameServer s)
		{
			var battle = player["raidBattle"];
			if (battle == null)
				throw new ServerError(400, 1003001, "no battle");
			return (JObject)player["raidBosses"][(string)battle["id"]];
		}

		/// <summary>One turn of the fight: the damage the boss took is kept on the boss, with the player as its attacker.</summary>
		public static JObject Command(LocalGameServer s, JObject player, string command)
		{
			var boss = Fighting(player, s);
			var battle = (JObject)player["raidBattle"];
			var bossUnit = battle["enemy"]["characters"][0];
			int from = (int)bossUnit["curHP"];
			var reply = BattleRoutes.Command(new JObject { ["battle"] = battle.DeepClone(), ["gamer"] = player["gamer"] }, command);
			foreach (var team in new[] { "player", "enemy" })
				battle[team]["characters"] = reply["updatedUnits"][(string)battle[team]["teamName"]]["characters"].DeepClone();
			int hp = (int)battle["enemy"]["characters"][0]["curHP"];
			battle["turns"] = (int)battle["turns"] + 1;

			var gamer = player["gamer"];
			var me = (string)gamer["id"];
			var attackers = (JObject)boss["attackers"];
			var attacker = attackers[me] ?? (attackers[me] = new JObject { ["_id"] = gamer["id"], ["nickname"] = gamer["nickname"], ["damage"] = 0, ["timesAttacked"] = 0 });
			attacker["damage"] = (int)attacker["damage"] + from - hp;
			attacker["updatedAt"] = s.Now.ToUnixTimeSeconds();
			boss["hp"] = hp;

			var escape = (int)s.Data("master.json")["RaidBoss"][(string)boss["defId"]]["EscapeBattleTurns"];
			if (hp <= 0)
			{
				boss["finisherId"] = gamer["id"];
				boss["mvpId"] = attackers.PropertyValues().OrderByDescending(a => (int)a["damage"]).First()["_id"];
				reply["endReason"] = "defeated_by_us";
			}
			else if (!(bool)reply["battleEnd"] && (int)battle["turns"] >= escape)
			{
				reply["battleEnd"] = true;
				reply["endResult"] = battle["enemy"]["teamName"];
				reply["endReason"] = "out_of_turns";
			}
			if ((bool)reply["battleEnd"])
			{
				attacker["timesAttacked"] = (int)attacker["timesAttacked"] + 1;
				reply["raidBossInstance"] = boss.DeepClone();
				player.Remove("raidBattle");
			}
			return reply;
		}

		static JObject Updated(JObject player, JObject result)
		{
			var gamer = player["gamer"];
			result["updated"] = new JObject { ["Gamer"] = new JArray(new JObject { ["id"] = gamer["id"], ["raidBossEnergy"] = gamer["raidBossEnergy"] }) };
			return LocalGameServer.Result(result);
		}
	}
}
