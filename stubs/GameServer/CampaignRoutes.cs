// Stand-in for the game server's campaign endpoints: stage play (/stage/init, refresh, move,
// useAbility, retreat, kickout, complete), the guild stage's opponent search (/ugs/searchTier)
// and the premium purchases around it
// (/purchase/refillEnergy, /purchase/continue). Stages come from data/campaign.json, ability
// costs from the master StageAbility rows and prices from the master Purchase rows the client reads; the stage in play
// is kept in the player's state ("gamerCurrentStage", in the client's GamerCurrentStage shape, with "st" for the server's own step), energy in
// gamer.energy and the premium currency on the server's one ledger (LocalGameServer.ChargePremium).
// A stage with a "tutorialStep" finishes the tutorial's steps up to it when cleared (gamer.tutorialStep).
// The first clear of a region's last stage records the region as cleared, and the regions it unlocks as open, in
// gamerProgress.regions, with the region's campaign.json regionRewards row if it has one.
// A stage with a master StageMapRaidBossInfo row finds its raid boss on the first move (RaidBossRoutes.Found).
// Stage 1 (region 0 of world 0, in no list) is the one the stage screen opens when no stage is in play
// and its model names none (StageSceneModel.DefaultModel), as after the tutorial gacha's results.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public class CampaignRoutes : IRoutes
	{
		/// <summary>The master Purchase rows the client prices these with: the continue (StageSceneController) and the energy refill (StageDetailSceneController).</summary>
		const string ContinuePurchase = "1", RefillEnergyPurchase = "3";

		/// <summary>The client's own code for a stage start without the energy (StageSceneController).</summary>
		public const int NotEnoughEnergy = 1027017;

		/// <summary>The client's code for a tier search that finds no one (UgsManager).</summary>
		const int NoTierOpponent = 1027014;

		// Event types of the client's StageEvent.EventType.
		const int StageStart = 1, StageWin = 2, StageLose = 3, StartPlayerTurn = 4, StartEnemyTurn = 5, Battle = 6,
			MovePlayer = 7, OverLimitTurn = 13, StageEffect = 18, StageContinue = 19, StarDialog = 21, RewardDialog = 16, CutinEvent = 17, RaidBossFound = 23;

		/// <summary>The stars of a clear (out of the five of a stage without star requirements).</summary>
		const int ClearStars = 3;

		// The client's Const.DefeatType.
		const int DefeatNone = 0, DefeatTurns = 2;

		// The client's GamerCurrentStage.StageState.
		const int StateOpen = 0, StateWin = 1, StateLose = 2;

		LocalGameServer server;

		public void Register(LocalGameServer s)
		{
			server = s;
			s.Route("POST /stage/init", Init);
			s.Route("POST /stage/refresh", (user, request, body) => Events(Stage(user, "active"), Event(StageStart, null)));
			s.Route("POST /stage/move", Move);
			s.Route("POST /stage/useAbility", UseAbility);
			s.Route("POST /stage/retreat", (user, request, body) => Retreat(Stage(user, null)));
			s.Route("POST /stage/kickout", (user, request, body) => {
				Stage(user, null);
				return EndStage(user, Events(null));
			});
			s.Route("POST /stage/complete", (user, request, body) => {
				var joined = new JObject();
				var met = PersuadeRoutes.Complete(s, user, Stage(user, "result"), joined);
				var reply = EndStage(user, Reply(new JObject { ["characters"] = met, ["raidBoss"] = null }));
				reply["result"]["updated"]["Gamer"][0]["characters"] = joined;
				return reply;
			});
			s.Route("POST /purchase/refillEnergy", (user, request, body) => {
				Pay(user, RefillEnergyPurchase);
				var gamer = (JObject)s.Player(user)["gamer"];
				gamer["energy"] = s.Player(user)["gamerSync"]["maxEnergy"];
				return Updated(user, Reply(new JObject()));
			});
			s.Route("POST /ugs/searchTier", SearchTier);
			s.Route("POST /purchase/continue", (user, request, body) => {
				var stage = Stage(user, "lost");
				Pay(user, ContinuePurchase);
				stage["st"] = "active";
				stage["turn"] = 0;
				return Events(stage, Event(StartPlayerTurn, null));
			});
		}

		JObject Init(string user, System.Net.HttpListenerRequest request, JObject body)
		{
			var player = server.Player(user);
			var gamer = (JObject)player["gamer"];
			var stageId = (string)body["stage_id"];
			var data = server.Data("campaign.json")["stages"][stageId];
			if (data == null)
			{
				throw new ServerError(404, 0, "no such stage " + stageId);
			}
			if ((int?)gamer["stageId"] > 0)
			{
				throw new ServerError(400, 0, "a stage is in progress");
			}
			int energy = (int?)gamer["energy"] ?? (int)player["gamerSync"]["maxEnergy"];
			if (energy < (int)data["energyCost"])
			{
				throw new ServerError(200, NotEnoughEnergy, "not enough energy");
			}
			gamer["energy"] = energy - (int)data["energyCost"];
			gamer["stageId"] = int.Parse(stageId);
			// The player's unit is the first squad's commanders (commander 1 without a squad).
			var squad = (gamer["decks"]?["0"]?["chars"] ?? new JArray()).Where(c => (int)c > 0).Take(3)
				.Select(c => (int)gamer["characters"][(string)c]["characterId"]).ToArray();
			var stage = new JObject
			{
				["_id"] = gamer["id"],
				["stageId"] = int.Parse(stageId),
				["difficulty"] = body["difficulty"] ?? 1,
				["altModeId"] = body["stage_alt_mode"] ?? 0,
				["st"] = "active",
				["state"] = StateOpen,
				["turn"] = 0,
				["turnLimit"] = data["turnLimit"],
				["skillPt"] = 0,
				["units"] = new JObject { ["1"] = Unit(1, 1, (int)data["startTileId"], 0, squad.Length > 0 ? squad : new[] { 1 }) },
				["visitedTiles"] = new JArray(data["startTileId"]),
				["contextBattle"] = new JObject { ["tileId"] = 0 },
			};
			// The master data's enemy spawns of the stage stand on their tiles; a guild stage's are the
			// squad of the searched opponent the client names.
			var searched = (string)player["ugsSearch"]?["opponentId"] == (string)body.SelectToken("options.altModeOpponentId") ? player["ugsSearch"] : null;
			foreach (var spawn in ((JObject)server.Data("master.json")["EnemySpawn"]).Properties().Select(p => p.Value).Where(x => (string)x["StageId"] == stageId))
			{
				int id = ((JObject)stage["units"]).Count + 1;
				stage["units"][id.ToString()] = Unit(id, 2, (int)spawn["TileId"], (long)spawn["Id"], searched?["decks"].SelectTokens("$..characterId").Select(c => (int)c).ToArray()
					?? new[] { (int)spawn["EnId1"], (int?)spawn["EnId2"] ?? 0, (int?)spawn["EnId3"] ?? 0 });
			}
			player["gamerCurrentStage"] = stage;
			// The stage's story dialog plays before the first turn, where the master data's Cutin table has its lines.
			var cutinId = (int?)data["cutinId"] ?? 0;
			var reply = ((JObject)server.Data("master.json")["Cutin"]).PropertyValues().Any(c => (int)c["CutinId"] == cutinId)
				? Updated(user, Events(stage, Event(StageStart, null), Event(CutinEvent, new JObject { ["cutin_id"] = cutinId }), Event(StartPlayerTurn, null)))
				: Updated(user, Events(stage, Event(StageStart, null), Event(StartPlayerTurn, null)));
			// The client merges the stage key by key (UpdateHandler): each unit and unit character of
			// the last stage that this one lacks is deleted with null.
			var sent = (JObject)reply["result"]["updated"]["GamerCurrentStage"][0]["units"];
			foreach (var unit in ((JObject)player["lastStageUnits"] ?? new JObject()).Properties())
			{
				var chars = sent[unit.Name]?["chars"];
				if (chars == null)
				{
					sent[unit.Name] = null;
					continue;
				}
				foreach (var charKey in ((JObject)unit.Value["chars"]).Properties().Select(c => c.Name).Where(c => chars[c] == null))
				{
					chars[charKey] = null;
				}
			}
			return reply;
		}

		/// <summary>A unit of the team (1: the player's, 2: an enemy) of the given characters, at campaign.json's unit stats of its team.</summary>
		JObject Unit(int id, int team, int tileId, long spawnId, params int[] charIds)
		{
			var stats = server.Data("campaign.json")["unitStats"][team.ToString()];
			var chars = new JObject();
			int leader = 1 + (team - 1) * 10;
			foreach (var charId in charIds.Where(c => c > 0))
			{
				int charKey = leader + chars.Count;
				chars[charKey.ToString()] = new JObject { ["id"] = charKey, ["charId"] = charId, ["curHP"] = stats["hp"], ["maxHP"] = stats["hp"],
					["atk"] = stats["atk"], ["def"] = stats["def"], ["lv"] = 1, ["maxLv"] = 10 };
			}
			return new JObject { ["id"] = id, ["team"] = team, ["tileId"] = tileId, ["leaderId"] = leader, ["spawnId"] = spawnId, ["chars"] = chars };
		}

		/// <summary>The hp that the guild stage's enemy units have (unitStats of team 2), which the searches give each commander.</summary>
		public static JToken EnemyHp(LocalGameServer server)
		{
			return server.Data("campaign.json")["unitStats"]["2"]["hp"];
		}

		public static bool Alive(JToken unit)
		{
			return ((JObject)unit["chars"]).PropertyValues().Any(c => (int)c["curHP"] > 0);
		}

		/// <summary>
		/// A player unit steps to a tile: onto a living enemy the battle starts (contextBattle, as
		/// the client reads it); the goal tile clears the stage; otherwise the turn passes, and past
		/// the turn limit the stage is lost (a continue can buy it back). Turns are half-turns, as
		/// the client counts them (GamerCurrentStage.TurnsLeft): a move is the player's and the
		/// enemy's.
		/// </summary>
		JObject Move(string user, System.Net.HttpListenerRequest request, JObject body)
		{
			var stage = Stage(user, "active");
			var unit = stage["units"][(string)body["unit_id"]];
			if (unit == null || (int)unit["team"] != 1)
			{
				throw new ServerError(400, 0, "no such player unit");
			}
			int prevTile = (int)unit["tileId"];
			unit["tileId"] = body["tile_id"];
			if (!((JArray)stage["visitedTiles"]).Any(t => (int)t == (int)body["tile_id"]))
			{
				((JArray)stage["visitedTiles"]).Add(body["tile_id"]);
			}
			var data = server.Data("campaign.json")["stages"][(string)stage["stageId"]];
			var moved = Event(MovePlayer, new JObject { ["unitId"] = unit["id"], ["prevTileId"] = prevTile, ["nextTileId"] = body["tile_id"] });
			var enemy = ((JObject)stage["units"]).PropertyValues().FirstOrDefault(u => (int)u["team"] == 2 && (int)u["tileId"] == (int)body["tile_id"] && Alive(u));
			if (enemy != null)
			{
				stage["turn"] = (int)stage["turn"] + 2;
				stage["contextBattle"] = new JObject { ["tileId"] = body["tile_id"], ["playerId"] = unit["id"], ["enemyId"] = enemy["id"], ["phase"] = "battle", ["attacker"] = 0 };
				return Events(stage, moved, Event(Battle, null));
			}
			if ((int)body["tile_id"] == (int)data["goalTileId"])
			{
				stage["st"] = "result";
				stage["state"] = StateWin;
				var gamer = (JObject)server.Player(user)["gamer"];
				gamer["highestStage"] = Math.Max((int)gamer["highestStage"], (int)stage["stageId"]);
				// The stage counts as cleared in the player's progress (GamerProgress.StatusType.Cleared),
				// with the stars of the clear at its difficulty; stars beyond the best so far are shown.
				// A first clear is one of a stage the progress holds no clear of, whatever other worlds hold.
				var progress = (JObject)server.Player(user)["gamerProgress"];
				var record = progress["stages"][(string)stage["stageId"]];
				bool firstClear = (int?)record?["status"] != 1;
				var stars = (JObject)record?["earnedStars"] ?? new JObject();
				int before = (int?)stars[(string)stage["difficulty"]] ?? 0;
				stars[(string)stage["difficulty"]] = Math.Max(before, ClearStars);
				progress["stages"][(string)stage["stageId"]] = new JObject { ["stageId"] = stage["stageId"], ["status"] = 1, ["earnedStars"] = stars };
				var result = Result(stage, true, firstClear);
				var events = new JArray(moved);
				if (before < ClearStars)
				{
					events.Add(Event(StarDialog, new JObject { ["earnedStars"] = ClearStars, ["starsBefore"] = before, ["squadEpMultiplier"] = 0 }));
				}
				events.Add(Event(StageWin, result));
				// The first clear of a region's last stage clears the region (the chapter), with its rewards.
				var master = server.Data("master.json");
				if (firstClear && ((JObject)master["Stage"]).PropertyValues().Where(x => (int)x["RegionId"] == (int)result["regionId"]).Max(x => (int)x["Id"]) == (int)stage["stageId"])
				{
					result["regionFirstClear"] = true;
					// The region counts as cleared and the regions it unlocks as open in the player's progress (GamerProgress.regions).
					var regions = (JObject)(progress["regions"] ?? (progress["regions"] = new JObject()));
					regions[(string)result["regionId"]] = new JObject { ["regionId"] = result["regionId"], ["status"] = 1 };
					foreach (var next in ((JObject)master["Region"]).PropertyValues().Where(r => r["UnlockedBy"].Any(u => (int)u == (int)result["regionId"]) && regions[(string)r["Id"]] == null))
					{
						regions[(string)next["Id"]] = new JObject { ["regionId"] = next["Id"], ["status"] = -1 };
					}
					// A region without a reward row clears with no rewards.
					var rewards = (JArray)server.Data("campaign.json")["regionRewards"]?[(string)result["regionId"]];
					if (rewards != null)
					{
						// The premium currency (product type 4) is the one kind of reward there.
						var player = server.Player(user);
						player["asc"] = ((int?)player["asc"] ?? 0) + rewards.Where(r => (int)r["payload"]["productType"] == 4).Sum(r => (int)r["quantity"]);
						events.Add(Event(RewardDialog, new JObject { ["rewards"] = rewards }));
					}
				}
				var reply = Events(stage, events.Cast<JObject>().ToArray());
				reply["result"]["updated"]["GamerProgress"] = new JArray(new JObject { ["_id"] = progress["_id"], ["stages"] = progress["stages"].DeepClone(), ["regions"] = progress["regions"]?.DeepClone() ?? new JObject() });
				if ((int?)data["tutorialStep"] > ((int?)gamer["tutorialStep"] ?? 0))
				{
					// Clearing the stage finishes the tutorial steps up to the one campaign.json names.
					gamer["tutorialStep"] = data["tutorialStep"];
					reply["result"]["updated"]["Gamer"] = new JArray(new JObject { ["id"] = gamer["id"], ["tutorialStep"] = data["tutorialStep"] });
				}
				return reply;
			}
			stage["turn"] = (int)stage["turn"] + 2;
			stage["skillPt"] = Math.Min(100, (int)stage["skillPt"] + 20);
			var found = FindRaidBoss(user, stage);
			var first = found == null ? new[] { moved } : new[] { moved, found };
			if (((int)stage["turn"] + 1) / 2 >= (int)stage["turnLimit"])
			{
				// Out of turns: the continue is offered; declining it is a retreat.
				stage["st"] = "lost";
				return Events(stage, first.Concat(new[] { Event(OverLimitTurn, null), Event(StageContinue, null) }).ToArray());
			}
			return Events(stage, first.Concat(new[] { Event(StartEnemyTurn, null), Event(StartPlayerTurn, null) }).ToArray());
		}

		/// <summary>
		/// The raid boss on the stage's map (the master StageMapRaidBossInfo row's distribution, its
		/// first RaidBossEncounterRules row), found on the stage's first move that neither fights
		/// nor clears: it joins the player's raid bosses, and the event carries it.
		/// </summary>
		JObject FindRaidBoss(string user, JObject stage)
		{
			var master = server.Data("master.json");
			var info = master["StageMapRaidBossInfo"]?[(string)stage["stageId"]];
			var rule = info == null || stage["raidBossId"] != null ? null
				: (master["RaidBossEncounterRules"] as JArray)?.FirstOrDefault(r => (int)r["DistributionId"] == (int)info["DistributionId"]);
			if (rule == null)
			{
				return null;
			}
			var boss = RaidBossRoutes.Found(server, user, (int)rule["RaidBossId"]);
			stage["raidBossId"] = boss["id"];
			return Event(RaidBossFound, boss);
		}

		/// <summary>
		/// Finds an opponent of the tier for the event's guild stage (UgsManager.SearchByTier): the
		/// tier's opponent other than the one just fought (prevGamerId), each commander at the fight's hp.
		/// </summary>
		JObject SearchTier(string user, System.Net.HttpListenerRequest request, JObject body)
		{
			if ((int?)server.Player(user)["gamer"]["stageId"] > 0)
			{
				throw new ServerError(400, 1023001, "a stage is in progress");
			}
			var tier = (string)body["tierId"];
			var opponents = server.Data("campaign.json")["ugsOpponents"][tier] as JArray;
			var opponent = opponents == null ? null : opponents.FirstOrDefault(o => (string)o["opponentId"] != (string)body["prevGamerId"]);
			if (opponent == null)
			{
				throw new ServerError(200, NoTierOpponent, "no opponent in tier " + tier);
			}
			var result = (JObject)opponent.DeepClone();
			var hp = EnemyHp(server);
			foreach (var commander in result.SelectTokens("decks..characters[*]"))
			{
				commander["hp"] = hp;
			}
			result["ugsDeckTier"] = int.Parse(tier);
			server.Player(user)["ugsSearch"] = result;
			return Reply(result);
		}

		JObject UseAbility(string user, System.Net.HttpListenerRequest request, JObject body)
		{
			var stage = Stage(user, "active");
			var ability = server.Data("master.json")["StageAbility"][(string)body["stage_ability_id"]];
			if (ability == null)
			{
				throw new ServerError(400, 0, "no such stage ability");
			}
			if ((int)stage["skillPt"] < (int)ability["ApCost"])
			{
				throw new ServerError(400, 0, "not enough tactics points");
			}
			stage["skillPt"] = (int)stage["skillPt"] - (int)ability["ApCost"];
			return Events(stage, Event(StageEffect, new JObject { ["name"] = (string)body["stage_ability_id"], ["tileEffects"] = new JArray() }));
		}

		/// <summary>Gives the stage up: a loss, by turns when the continue was declined.</summary>
		JObject Retreat(JObject stage)
		{
			var result = Result(stage, false, false);
			result["defeatType"] = (string)stage["st"] == "lost" ? DefeatTurns : DefeatNone;
			stage["st"] = "result";
			stage["state"] = StateLose;
			return Events(stage, Event(StageLose, result));
		}

		/// <summary>The player's stage in the given state (null: any); another state is a client error.</summary>
		JObject Stage(string user, string state)
		{
			var stage = server.Player(user)["gamerCurrentStage"] as JObject;
			if (stage == null || stage["st"] == null || (state != null && (string)stage["st"] != state))
			{
				throw new ServerError(400, 0, "no stage " + (state ?? "in progress"));
			}
			return stage;
		}

		JObject EndStage(string user, JObject reply)
		{
			var player = server.Player(user);
			// The client keeps the stage's units until the next stage start deletes them.
			player["lastStageUnits"] = player["gamerCurrentStage"]["units"];
			player["gamerCurrentStage"] = new JObject { ["_id"] = player["gamer"]["id"], ["state"] = StateOpen };
			player["gamer"]["stageId"] = 0;
			return Updated(user, reply);
		}

		/// <summary>Takes the master price of the purchase from the premium currency; without enough, nothing is bought.</summary>
		void Pay(string user, string purchaseId)
		{
			server.ChargePremium(user, (int)server.Data("master.json")["Purchase"][purchaseId]["AscCost"]);
		}

		JObject Result(JObject stage, bool cleared, bool firstClear)
		{
			var data = server.Data("campaign.json")["stages"][(string)stage["stageId"]];
			return new JObject
			{
				["stageId"] = stage["stageId"], ["regionId"] = data["regionId"], ["altModeId"] = stage["altModeId"],
				["xp"] = cleared ? data["xp"] : 0, ["stageCleared"] = cleared, ["stageFirstClear"] = firstClear,
				["units"] = new JObject(),
			};
		}

		static JObject Event(int type, JObject contents)
		{
			return new JObject { ["type"] = type, ["contents"] = contents };
		}

		/// <summary>The events, with the stage patched into the client's GamerCurrentStage.</summary>
		static JObject Events(JObject stage, params JObject[] events)
		{
			var reply = Reply(new JObject { ["events"] = new JArray(events) });
			if (stage != null)
			{
				reply["result"]["updated"] = new JObject { ["GamerCurrentStage"] = new JArray(stage.DeepClone()) };
			}
			return reply;
		}

		static JObject Reply(JObject result)
		{
			return LocalGameServer.Result(result);
		}

		/// <summary>Patches the client's Gamer model with the server's energy and stage.</summary>
		JObject Updated(string user, JObject reply)
		{
			var player = server.Player(user);
			var gamer = player["gamer"];
			var updated = reply["result"]["updated"] as JObject ?? new JObject();
			updated["Gamer"] = new JArray(new JObject { ["id"] = gamer["id"], ["energy"] = gamer["energy"] ?? player["gamerSync"]["maxEnergy"], ["stageId"] = gamer["stageId"] ?? 0 });
			if (player["gamerCurrentStage"] is JObject stage)
			{
				updated["GamerCurrentStage"] = new JArray(stage.DeepClone());
			}
			reply["result"]["updated"] = updated;
			return reply;
		}
	}
}
