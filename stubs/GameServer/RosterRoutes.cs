// Stand-in for the game server's commander endpoints (/character/*): training, evolve, absolve,
// dismiss, storage, collection and the max level boost (a material commander spent to raise
// another's level cap), on the player's state. The rules' numbers (xp per level, train
// cost per rarity, evolutions, sell values) are the master data rows CharacterLevel, TrainingCost
// and Character of data/master.json, which the client reads too. Storing costs the master data's
// KeyValue commander_storage_gold_cost; stored commanders are the login's characterStorage.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public class RosterRoutes : IRoutes
	{
		public void Register(LocalGameServer s)
		{
			s.Route("POST /character/train", (user, request, body) =>
			{
				JObject gamer = Gamer(s, user);
				JObject character = Owned(gamer, (int)body["char_id"]);
				int count = (int)body["level_count"];
				JToken rules = s.Data("master.json");
				long xp = (long?)character["xp"] ?? 0;
				int level = LevelFromXp(rules, xp);
				int levelMax = ((int?)character["levelMax"] ?? 0) + ((int?)character["maxBoostedLevel"] ?? 0);
				if (count < 1 || level + count > levelMax)
				{
					throw new ServerError(400, 3001, "level over the commander's max level");
				}
				long needed = XpForLevel(rules, level + count) - xp;
				int mult = (int)rules["TrainingCost"][(string)Rule(rules, character)["Rarity"]]["TrainMult"];
				long cost = needed * mult;
				if ((long)gamer["gold"] < cost)
				{
					throw new ServerError(400, 2001, "not enough gold");
				}
				gamer["gold"] = (long)gamer["gold"] - cost;
				character["xp"] = xp + needed;
				return Updated(gamer, new JObject { ["gold"] = gamer["gold"], ["characters"] = new JObject { [Key(character)] = new JObject { ["xp"] = character["xp"] } } });
			});
			s.Route("POST /character/absolve", (user, request, body) =>
			{
				JObject gamer = Gamer(s, user);
				JObject character = Owned(gamer, (int)body["char_id"]);
				JToken rule = AtMaximum(s, character);
				if ((bool?)character["absolved"] == true)
				{
					throw new ServerError(400, 3003, "already absolved");
				}
				// A commander without a soul in the master data can't be absolved; nothing is changed.
				int soulId = (int?)rule["EvolveSoulId"] ?? 0;
				if (soulId == 0)
				{
					throw new ServerError(400, 3004, "this commander has no soul to absolve into");
				}
				character["absolved"] = true;
				JObject soul = AddEquipment(gamer, "souls", soulId);
				JObject reply = Updated(gamer, new JObject
				{
					["characters"] = new JObject { [Key(character)] = new JObject { ["absolved"] = true } },
					["souls"] = new JObject { [(string)soul["uuid"]] = soul.DeepClone() },
				});
				reply["result"]["soulId"] = soulId;
				return reply;
			});
			s.Route("POST /character/evolve", (user, request, body) =>
			{
				JObject gamer = Gamer(s, user);
				JObject character = Owned(gamer, (int)body["char_id"]);
				int into = (int?)AtMaximum(s, character)["EvolvesInto"] ?? 0;
				if (into == 0)
				{
					throw new ServerError(400, 3004, "this commander does not evolve");
				}
				var characters = (JObject)gamer["characters"];
				var changes = new JObject { [Key(character)] = null };
				Leave(gamer, character);
				JObject evolved = characters[into.ToString()] as JObject;
				if (evolved == null)
				{
					evolved = new JObject { ["characterId"] = into, ["xp"] = 0, ["ascension"] = 0, ["levelMax"] = character["levelMax"] };
					characters[into.ToString()] = evolved;
				}
				else
				{
					evolved["ascension"] = (int)evolved["ascension"] + 1;
				}
				changes[into.ToString()] = evolved.DeepClone();
				JObject reply = Updated(gamer, new JObject { ["characters"] = changes });
				reply["result"]["addCharaResult"] = new JObject { ["type"] = "character", ["characterId"] = into, ["value"] = 1 };
				return reply;
			});
			s.Route("POST /character/maxLevelBoost", (user, request, body) =>
			{
				// The material's ascension levels (and at last the commander itself) each raise the
				// base's boosted max level by level_boost_per_char, up to the cap of the material's
				// rarity (level_boost_cap_per_rarity), as the client's CharacterHelper counts them.
				JObject gamer = Gamer(s, user);
				JToken rules = s.Data("master.json");
				JObject character = Owned(gamer, (int)body["char_id"]);
				JObject material = Owned(gamer, (int)body["material_id"]);
				if (material == character || InDeck(gamer, (int)body["material_id"]))
				{
					throw new ServerError(400, 3005, "the material can't be used");
				}
				int perChar = KeyValue(rules, "level_boost_per_char"), cap = KeyValue(rules, "level_boost_cap_per_rarity");
				int boosted = (int?)character["maxBoostedLevel"] ?? 0, ascension = (int?)material["ascension"] ?? 0;
				int room = System.Math.Max(0, ((int)Rule(rules, material)["Rarity"] + 1) * cap - ((int)Rule(rules, character)["Rarity"] * cap + boosted));
				int used = System.Math.Min(room / perChar, ascension + 1);
				character["maxBoostedLevel"] = boosted + used * perChar;
				var changed = new JObject { [Key(character)] = new JObject { ["maxBoostedLevel"] = character["maxBoostedLevel"] } };
				if (used > ascension)
				{
					Leave(gamer, material);
					changed[Key(material)] = null;
				}
				else
				{
					material["ascension"] = ascension - used;
					changed[Key(material)] = new JObject { ["ascension"] = material["ascension"] };
				}
				return Updated(gamer, new JObject { ["characters"] = changed });
			});
			s.Route("POST /character/dismiss", (user, request, body) =>
			{
				JObject gamer = Gamer(s, user);
				JToken rules = s.Data("master.json");
				var changes = new JObject();
				int gold = 0;
				foreach (int id in body["char_ids"].Values<int>())
				{
					JObject character = Owned(gamer, id);
					if (InDeck(gamer, id))
					{
						throw new ServerError(400, 3005, "commander is in a squad");
					}
					gold += (int)Rule(rules, character)["DismissGold"];
					Leave(gamer, character);
					changes[Key(character)] = null;
				}
				gamer["gold"] = (long)gamer["gold"] + gold;
				JObject reply = Updated(gamer, new JObject { ["gold"] = gamer["gold"], ["characters"] = changes });
				reply["result"]["goldAwarded"] = gold;
				return reply;
			});
			s.Route("POST /character/storeCharacter", (user, request, body) =>
			{
				JObject gamer = Gamer(s, user);
				JObject character = Owned(gamer, (int)body["charId"]);
				if (InDeck(gamer, (int)character["characterId"]))
				{
					throw new ServerError(400, 3005, "commander is in a squad");
				}
				var cost = s.Data("master.json")["KeyValue"].FirstOrDefault(k => (string)k["Key"] == "commander_storage_gold_cost");
				long gold = cost == null ? 10000 : long.Parse((string)cost["Value"]);
				if ((long)gamer["gold"] < gold)
				{
					throw new ServerError(400, 2001, "not enough gold");
				}
				gamer["gold"] = (long)gamer["gold"] - gold;
				((JObject)gamer["characters"]).Remove(Key(character));
				Storage(s, user)[Key(character)] = character;
				JObject reply = Updated(gamer, new JObject { ["gold"] = gamer["gold"], ["characters"] = new JObject { [Key(character)] = null } });
				StorageUpdated(s, user, reply, Key(character), character.DeepClone());
				return reply;
			});
			s.Route("POST /character/retrieveCharacter", (user, request, body) =>
			{
				JObject gamer = Gamer(s, user);
				string key = ((int)body["charId"]).ToString();
				JObject stored = Storage(s, user)[key] as JObject;
				if (stored == null)
				{
					throw new ServerError(400, 3002, "commander is not in storage");
				}
				var characters = (JObject)gamer["characters"];
				if (characters.Count >= ((int?)gamer["maxCharacters"] ?? 0) + ((int?)gamer["extraCharacterSlots"] ?? 0))
				{
					throw new ServerError(400, 3006, "roster is full");
				}
				Storage(s, user).Remove(key);
				characters[key] = stored;
				JObject reply = Updated(gamer, new JObject { ["characters"] = new JObject { [key] = stored.DeepClone() } });
				StorageUpdated(s, user, reply, key, null);
				return reply;
			});
			s.Route("GET /character/collection", (user, request, body) =>
			{
				JObject gamer = Gamer(s, user);
				var ids = new SortedSet<int>(((JObject)gamer["characters"]).Properties().Select(p => int.Parse(p.Name)));
				ids.UnionWith(Storage(s, user).Properties().Select(p => int.Parse(p.Name)));
				ids.UnionWith((gamer["collection"] ?? new JArray()).Values<int>());
				return LocalGameServer.Result(new JObject { ["characterIds"] = new JArray(ids) });
			});
		}

		internal static JObject Gamer(LocalGameServer s, string user)
		{
			return WithMaps((JObject)s.Player(user)["gamer"]);
		}

		/// <summary>The reply of a change: {"result": {"updated": {"Gamer": [changes with the gamer's id]}}}.</summary>
		internal static JObject Updated(JObject gamer, JObject changes)
		{
			changes["id"] = gamer["id"];
			return LocalGameServer.Result(new JObject { ["updated"] = new JObject { ["Gamer"] = new JArray(changes) } });
		}

		internal static JObject Owned(JObject gamer, int characterId)
		{
			JObject character = gamer["characters"][characterId.ToString()] as JObject;
			if (character == null)
			{
				throw new ServerError(400, 3002, "commander not owned: " + characterId);
			}
			return character;
		}

		/// <summary>
		/// Takes the commander off the roster for good (evolved, dismissed, spent on a boost): the
		/// gamer's collection keeps its id, as the collection lists every commander ever owned.
		/// </summary>
		static void Leave(JObject gamer, JObject character)
		{
			((JObject)gamer["characters"]).Remove(Key(character));
			((JArray)(gamer["collection"] ?? (gamer["collection"] = new JArray()))).Add(character["characterId"]);
		}

		internal static bool InDeck(JObject gamer, int characterId)
		{
			return new[] { "decks", "pvpDecks", "ugsDecks", "platoonDecks", "raidDecks" }
				.Any(map => gamer[map] != null && gamer[map].SelectTokens("$..chars[*]").Any(t => (int)t == characterId));
		}

		/// <summary>Adds a soul or gear of the master id with a new uuid, unequipped.</summary>
		internal static JObject AddEquipment(JObject gamer, string map, int id)
		{
			int uuid = 1 + gamer["souls"].Children<JProperty>().Concat(gamer["gear"].Children<JProperty>()).Select(p => int.Parse(p.Name)).DefaultIfEmpty(0).Max();
			var equipment = new JObject { ["id"] = id, ["uuid"] = uuid, ["equippedBy"] = 0 };
			gamer[map][uuid.ToString()] = equipment;
			return equipment;
		}

		/// <summary>A master KeyValue as a number; 1 when the table has none, as the client reads it.</summary>
		static int KeyValue(JToken rules, string key)
		{
			JToken row = rules["KeyValue"].FirstOrDefault(kv => (string)kv["Key"] == key);
			return row == null ? 1 : int.Parse((string)row["Value"]);
		}

		/// <summary>
		/// Gives the gamer quantity of a product (0 item, 1 commander, 2 soul, 3 gear, as
		/// Const.ProductType) and adds what changed to changes (the reply's Gamer block). A commander
		/// joins the roster under its id ("add"); one already held ascends up to its master MaxAsc
		/// ("ascension") and past it is dismissed for its DismissGold ("dismiss"). Null, with nothing
		/// given, when the roster or the inventory has no room for it.
		/// </summary>
		internal static string Grant(LocalGameServer s, JObject gamer, int type, int id, int quantity, JObject changes)
		{
			WithMaps(gamer);
			string key = id.ToString();
			switch (type)
			{
				case 0:
					var items = (JObject)(gamer["items"] ?? (gamer["items"] = new JObject()));
					var item = (JObject)(items[key] ?? (items[key] = new JObject { ["itemId"] = id, ["quantity"] = 0 }));
					item["quantity"] = (int)item["quantity"] + quantity;
					Changed(changes, "items")[key] = item.DeepClone();
					return "add";
				case 1:
					var characters = (JObject)gamer["characters"];
					JToken master = s.Data("master.json")["Character"][key];
					var character = characters[key] as JObject;
					string kind = "add";
					if (character == null)
					{
						if (!HasRoom(gamer, "characters", "maxCharacters", "extraCharacterSlots", 1))
						{
							return null;
						}
						character = new JObject { ["characterId"] = id, ["xp"] = 0, ["ascension"] = 0, ["levelMax"] = (int?)master?["MinMaxLevel"] ?? 1,
							["cooldown"] = 0, ["obtainedAt"] = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() };
						characters[key] = character;
					}
					else if (((int?)character["ascension"] ?? 0) < ((int?)master?["MaxAsc"] ?? 0))
					{
						character["ascension"] = ((int?)character["ascension"] ?? 0) + 1;
						kind = "ascension";
					}
					else
					{
						gamer["gold"] = (long)gamer["gold"] + ((int?)master?["DismissGold"] ?? 0);
						changes["gold"] = gamer["gold"];
						return "dismiss";
					}
					Changed(changes, "characters")[key] = character.DeepClone();
					return kind;
				case 2:
				case 3:
					string map = type == 2 ? "souls" : "gear";
					if (!HasRoom(gamer, map, type == 2 ? "maxSouls" : "maxGear", type == 2 ? "extraSoulSlots" : "extraGearSlots", quantity))
					{
						return null;
					}
					for (int i = 0; i < quantity; i++)
					{
						JObject equipment = AddEquipment(gamer, map, id);
						Changed(changes, map)[(string)equipment["uuid"]] = equipment.DeepClone();
					}
					return "add";
			}
			return null;
		}

		/// <summary>The gamer with its characters, souls and gear maps, made empty where missing.</summary>
		static JObject WithMaps(JObject gamer)
		{
			foreach (string map in new[] { "characters", "souls", "gear" })
			{
				if (gamer[map] == null)
				{
					gamer[map] = new JObject();
				}
			}
			return gamer;
		}

		static bool HasRoom(JObject gamer, string map, string max, string extra, int count)
		{
			return ((JObject)gamer[map]).Count + count <= ((int?)gamer[max] ?? 0) + ((int?)gamer[extra] ?? 0);
		}

		static JObject Changed(JObject changes, string map)
		{
			return (JObject)(changes[map] ?? (changes[map] = new JObject()));
		}

		static string Key(JObject character)
		{
			return ((int)character["characterId"]).ToString();
		}

		/// <summary>The stored commanders: the login's characterStorage (the client's GamerCharacterStorage).</summary>
		static JObject Storage(LocalGameServer s, string user)
		{
			JObject player = s.Player(user);
			if (player["characterStorage"] == null)
			{
				player["characterStorage"] = new JObject { ["_id"] = player["gamer"]["id"], ["characters"] = new JObject() };
			}
			return (JObject)player["characterStorage"]["characters"];
		}

		/// <summary>Adds the storage's change (a commander put in, or null for one taken out) to a reply.</summary>
		static void StorageUpdated(LocalGameServer s, string user, JObject reply, string key, JToken character)
		{
			Storage(s, user);
			var change = new JObject { ["_id"] = s.Player(user)["characterStorage"]["_id"], ["characters"] = new JObject { [key] = character } };
			reply["result"]["updated"]["GamerCharacterStorage"] = new JArray(change);
		}

		static JToken Rule(JToken rules, JObject character)
		{
			JToken rule = rules["Character"][((int)character["characterId"]).ToString()];
			if (rule == null)
			{
				throw new ServerError(400, 3002, "no such commander in the master data");
			}
			return rule;
		}

		/// <summary>Evolve and absolve need full ascension and the base max level.</summary>
		static JToken AtMaximum(LocalGameServer s, JObject character)
		{
			JToken rules = s.Data("master.json");
			JToken rule = Rule(rules, character);
			if ((int?)character["ascension"] < (int)rule["MaxAsc"] || LevelFromXp(rules, (long?)character["xp"] ?? 0) < ((int?)character["levelMax"] ?? 0))
			{
				throw new ServerError(400, 3003, "commander is not at full ascension and max level");
			}
			return rule;
		}

		static int LevelFromXp(JToken rules, long xp)
		{
			return rules["CharacterLevel"].Where(l => (long)l["Xp"] <= xp).Select(l => (int)l["Level"]).DefaultIfEmpty(1).Max();
		}

		static long XpForLevel(JToken rules, int level)
		{
			JToken row = rules["CharacterLevel"].FirstOrDefault(l => (int)l["Level"] == level);
			if (row == null)
			{
				throw new ServerError(400, 3001, "no such level");
			}
			return (long)row["Xp"];
		}
	}
}
