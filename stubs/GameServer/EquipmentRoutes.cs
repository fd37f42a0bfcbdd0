// Stand-in for the game server's equipment endpoints: equip, unequip and swap souls and gear
// (/equipment/*), soul sacrifice and selling (/soul/*, /gear/*), on the player's state; sell values
// are the master data's Souls and Gear rows (data/master.json); several at once for the multi-sell (/gear/sell_gears,
// /soul/sell_souls), materials at their MaterialPrice (/item/sell), and
// crafting five gear or souls of one rarity into one of the next (/gear/craftGear, /soul/craftSoul;
// GearCrafting, SoulCrafting); auto-equip fills a commander's empty slots, or those of every
// commander of a deck type's squads, with the best unworn pieces.
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public class EquipmentRoutes : IRoutes
	{
		public void Register(LocalGameServer s)
		{
			s.Route("POST /equipment/equip", (user, request, body) =>
			{
				JObject gamer = RosterRoutes.Gamer(s, user);
				JObject character = RosterRoutes.Owned(gamer, (int)body["char_id"]);
				// The request names the client's Const.ProductType (soul 2, gear 3); slots keep its
				// EquipmentMasterData.EquipmentType (soul 1, gear 2).
				int type = (int)body["type"] == 2 ? 1 : 2;
				JObject item = Item(gamer, type, (int)body["uuid"]);
				int wearer = (int?)item["equippedBy"] ?? 0;
				if (wearer != 0 && wearer != (int)character["characterId"])
				{
					throw new ServerError(400, 4002, "worn by another commander");
				}
				var slots = (JObject)(character["equipments"] ?? (character["equipments"] = new JObject()));
				var changes = new JObject();
				JObject old = slots[(string)body["slot"]] as JObject;
				if (old != null)
				{
					JObject oldItem = Item(gamer, (int)old["type"], (int)old["uuid"]);
					oldItem["equippedBy"] = 0;
					changes.Merge(Change(old["type"], oldItem));
				}
				item["equippedBy"] = character["characterId"];
				slots[(string)body["slot"]] = new JObject { ["type"] = type, ["uuid"] = item["uuid"] };
				changes.Merge(Change(type, item));
				changes["characters"] = new JObject { [(string)character["characterId"]] = new JObject { ["equipments"] = slots.DeepClone() } };
				return RosterRoutes.Updated(gamer, changes);
			});
			s.Route("POST /equipment/unequip", (user, request, body) =>
			{
				JObject gamer = RosterRoutes.Gamer(s, user);
				JObject character = RosterRoutes.Owned(gamer, (int)body["char_id"]);
				return Unequip(gamer, character, uuid => uuid == (int)body["uuid"]);
			});
			s.Route("POST /equipment/unequipAll", (user, request, body) =>
			{
				JObject gamer = RosterRoutes.Gamer(s, user);
				return Unequip(gamer, RosterRoutes.Owned(gamer, (int)body["char_id"]), uuid => true);
			});
			s.Route("POST /equipment/swapAll", (user, request, body) =>
			{
				// The two commanders trade everything they wear, slot for slot.
				JObject gamer = RosterRoutes.Gamer(s, user);
				JObject[] pair = { RosterRoutes.Owned(gamer, (int)body["char_id_1"]), RosterRoutes.Owned(gamer, (int)body["char_id_2"]) };
				JObject[] before = pair.Select(c => (JObject)c["equipments"] ?? new JObject()).ToArray();
				var changes = new JObject { ["characters"] = new JObject() };
				for (int i = 0; i < 2; i++)
				{
					JObject after = before[1 - i];
					pair[i]["equipments"] = after;
					var equipments = new JObject(before[i].Properties().Select(p => new JProperty(p.Name, null)));
					foreach (JProperty slot in after.Properties())
					{
						JObject item = Item(gamer, (int)slot.Value["type"], (int)slot.Value["uuid"]);
						item["equippedBy"] = pair[i]["characterId"];
						changes.Merge(Change(slot.Value["type"], item));
						equipments[slot.Name] = slot.Value.DeepClone();
					}
					changes["characters"][(string)pair[i]["characterId"]] = new JObject { ["equipments"] = equipments };
				}
				return RosterRoutes.Updated(gamer, changes);
			});
			s.Route("POST /soul/sell", (user, request, body) => Sell(s, user, "souls", "Souls", (int)body["soul_uuid"]));
			s.Route("POST /gear/sell", (user, request, body) => Sell(s, user, "gear", "Gear", (int)body["gear_uuid"]));
			s.Route("POST /soul/sell_souls", (user, request, body) => SellAll(s, user, "souls", "Souls", body));
			s.Route("POST /gear/sell_gears", (user, request, body) => SellAll(s, user, "gear", "Gear", body));
			s.Route("POST /item/sell", (user, request, body) =>
			{
				JObject gamer = RosterRoutes.Gamer(s, user);
				string itemId = (string)body["itemId"];
				int quantity = (int)body["quantity"];
				JToken price = s.Data("master.json")["MaterialPrice"][itemId];
				JObject item = gamer["items"]?[itemId] as JObject;
				if (price == null || item == null || quantity <= 0 || quantity > (int)item["quantity"])
				{
					throw new ServerError(400, 4004, "can't sell " + quantity + " of item " + itemId);
				}
				item["quantity"] = (int)item["quantity"] - quantity;
				gamer["gold"] = (long)gamer["gold"] + quantity * (int)price["GoldPrice"];
				return RosterRoutes.Updated(gamer, new JObject { ["gold"] = gamer["gold"], ["items"] = new JObject { [itemId] = item.DeepClone() } });
			});
			s.Route("POST /gear/craftGear", (user, request, body) => Craft(s, user, body, 2));
			s.Route("POST /soul/craftSoul", (user, request, body) => Craft(s, user, body, 1));
			s.Route("POST /equipment/autoEquipAll", (user, request, body) =>
			{
				JObject gamer = RosterRoutes.Gamer(s, user);
				var changes = new JObject();
				AutoEquip(s, gamer, RosterRoutes.Owned(gamer, (int)body["char_id"]), StatNames[(int)body["sort_attribute"]], changes);
				return RosterRoutes.Updated(gamer, changes);
			});
			s.Route("POST /equipment/autoEquipAllCommanders", (user, request, body) =>
			{
				// Every commander of the deck type's squads, by their total of the four stats.
				JObject gamer = RosterRoutes.Gamer(s, user);
				var changes = new JObject();
				string decks = new[] { "decks", "decks", "pvpDecks", "ugsDecks", "platoonDecks", "raidDecks" }.ElementAtOrDefault((int?)body["deckType"] ?? 0) ?? "decks";
				foreach (int id in (gamer[decks]?.SelectTokens("$..chars[*]") ?? Enumerable.Empty<JToken>()).Select(t => (int)t).Where(id => id != 0).Distinct().ToList())
				{
					if (gamer["characters"][id.ToString()] is JObject character)
					{
						AutoEquip(s, gamer, character, null, changes);
					}
				}
				return RosterRoutes.Updated(gamer, changes);
			});
			s.Route("POST /equipment/unequipAllCommanders", (user, request, body) =>
			{
				JObject gamer = RosterRoutes.Gamer(s, user);
				var changes = new JObject();
				foreach (JObject character in ((JObject)gamer["characters"]).Values().ToList())
				{
					changes.Merge(Unequip(gamer, character, uuid => true)["result"]["updated"]["Gamer"][0]);
				}
				return RosterRoutes.Updated(gamer, changes);
			});
			s.Route("POST /soul/sacrifice", (user, request, body) =>
			{
				JObject gamer = RosterRoutes.Gamer(s, user);
				JObject character = RosterRoutes.Owned(gamer, (int)body["char_id"]);
				JObject soul = Item(gamer, 1, (int)body["soul_uuid"]);
				if (((int?)soul["equippedBy"] ?? 0) != 0)
				{
					throw new ServerError(400, 4003, "the soul is worn");
				}
				var unlocks = (JObject)(character["statsUnlockSouls"] ?? (character["statsUnlockSouls"] = new JObject()));
				bool wasAwakened = (bool?)character["awakened"] == true;
				unlocks[(string)body["stat"]] = soul["id"];
				((JObject)gamer["souls"]).Remove((string)soul["uuid"]);
				character["awakened"] = unlocks.Count >= 4;
				JObject reply = RosterRoutes.Updated(gamer, new JObject
				{
					["souls"] = new JObject { [(string)soul["uuid"]] = null },
					["characters"] = new JObject { [(string)character["characterId"]] = new JObject { ["statsUnlockSouls"] = unlocks.DeepClone(), ["awakened"] = character["awakened"] } },
				});
				reply["result"]["newlyAwakened"] = !wasAwakened && (bool)character["awakened"];
				return reply;
			});
		}

		/// <summary>
		/// Crafts five unworn gear (type 2) or souls (type 1) of one rarity into one of the next, for
		/// the GearCrafting or SoulCrafting cost of that rarity.
		/// </summary>
		static JObject Craft(LocalGameServer s, string user, JObject body, int type)
		{
			JObject gamer = RosterRoutes.Gamer(s, user);
			JToken rules = s.Data("master.json");
			string map = type == 1 ? "souls" : "gear", table = type == 1 ? "Souls" : "Gear";
			var materials = body["uuids"].Select(u => Item(gamer, type, (int)u)).ToList();
			var rarities = materials.Select(m => (int)rules[table][(string)m["id"]]["Rarity"]).Distinct().ToList();
			if (materials.Count != 5 || rarities.Count != 1 || materials.Any(m => ((int?)m["equippedBy"] ?? 0) != 0))
			{
				throw new ServerError(400, 4005, "five unworn " + map + " of one rarity are needed");
			}
			JToken crafting = rules[type == 1 ? "SoulCrafting" : "GearCrafting"].FirstOrDefault(c => (int)c["Rarity"] == rarities[0]);
			JProperty result = ((JObject)rules[table]).Properties().FirstOrDefault(g => (int)g.Value["Rarity"] == rarities[0] + 1);
			int cost = crafting == null ? 0 : (int)crafting["CraftingCost"];
			if (crafting == null || result == null || (long)gamer["gold"] < cost)
			{
				throw new ServerError(400, 4006, "can't craft " + map + " of rarity " + rarities[0]);
			}
			var changed = new JObject();
			foreach (JObject m in materials)
			{
				((JObject)gamer[map]).Remove((string)m["uuid"]);
				changed[(string)m["uuid"]] = null;
			}
			gamer["gold"] = (long)gamer["gold"] - cost;
			// A failed try (SuccessRate below 1, by chance) keeps the materials' loss and gives nothing.
			int crafted = 0;
			if (new System.Random().NextDouble() < (double)crafting["SuccessRate"])
			{
				JObject piece = RosterRoutes.AddEquipment(gamer, map, int.Parse(result.Name));
				crafted = (int)piece["uuid"];
				changed[crafted.ToString()] = piece.DeepClone();
			}
			JObject reply = RosterRoutes.Updated(gamer, new JObject { ["gold"] = gamer["gold"], [map] = changed });
			reply["result"]["craftedUuid"] = crafted;
			return reply;
		}

		static readonly string[] StatNames = { "Hp", "Attack", "Defense", "Wisdom" };

		/// <summary>
		/// Fills the commander's empty slots (its master NumberOfEquipmentSlots) with the unworn
		/// souls and gear that are best in the stat (all four summed when stat is null).
		/// </summary>
		static void AutoEquip(LocalGameServer s, JObject gamer, JObject character, string stat, JObject changes)
		{
			JToken master = s.Data("master.json");
			int slotCount = (int?)master["Character"][(string)character["characterId"]]?["NumberOfEquipmentSlots"] ?? 0;
			var slots = (JObject)(character["equipments"] ?? (character["equipments"] = new JObject()));
			System.Func<string, JObject, int> value = (table, item) => (stat == null ? StatNames : new[] { stat })
				.Sum(name => (int?)master[table][(string)item["id"]]?[name] ?? 0);
			var free = new[] { ("souls", "Souls", 1), ("gear", "Gear", 2) }
				.SelectMany(kind => ((JObject)gamer[kind.Item1]).Values().Cast<JObject>()
					.Where(item => ((int?)item["equippedBy"] ?? 0) == 0)
					.Select(item => (item, type: kind.Item3, worth: value(kind.Item2, item))))
				.OrderByDescending(c => c.worth).ToList();
			var filled = new JObject();
			for (int slot = 0; slot < slotCount && free.Count > 0; slot++)
			{
				if (slots[slot.ToString()] != null)
				{
					continue;
				}
				var best = free[0];
				free.RemoveAt(0);
				best.item["equippedBy"] = character["characterId"];
				slots[slot.ToString()] = filled[slot.ToString()] = new JObject { ["type"] = best.type, ["uuid"] = best.item["uuid"] };
				changes.Merge(Change(best.type, best.item));
			}
			changes.Merge(new JObject { ["characters"] = new JObject { [(string)character["characterId"]] = new JObject { ["equipments"] = filled } } });
		}

		/// <summary>The soul (type 1, EquipmentMasterData.EquipmentType.SOUL) or gear of the uuid.</summary>
		static JObject Item(JObject gamer, int type, int uuid)
		{
			JObject item = gamer[type == 1 ? "souls" : "gear"][uuid.ToString()] as JObject;
			if (item == null)
			{
				throw new ServerError(400, 4001, "equipment not owned: " + uuid);
			}
			return item;
		}

		static JObject Change(JToken type, JObject item)
		{
			return new JObject { [(int)type == 1 ? "souls" : "gear"] = new JObject { [(string)item["uuid"]] = item.DeepClone() } };
		}

		static JObject Unequip(JObject gamer, JObject character, System.Func<int, bool> which)
		{
			var slots = (JObject)(character["equipments"] ?? new JObject());
			var changes = new JObject();
			var emptied = new JObject();
			foreach (JProperty slot in slots.Properties().ToList())
			{
				if (!which((int)slot.Value["uuid"]))
				{
					continue;
				}
				JObject item = Item(gamer, (int)slot.Value["type"], (int)slot.Value["uuid"]);
				item["equippedBy"] = 0;
				changes.Merge(Change(slot.Value["type"], item));
				emptied[slot.Name] = null;
				slot.Remove();
			}
			character["equipments"] = slots;
			changes["characters"] = new JObject { [(string)character["characterId"]] = new JObject { ["equipments"] = emptied } };
			return RosterRoutes.Updated(gamer, changes);
		}

		/// <summary>
		/// Sells every uuid of the list or none: a worn or unknown piece refuses the whole sale.
		/// </summary>
		static JObject SellAll(LocalGameServer s, string user, string map, string table, JObject body)
		{
			JObject gamer = RosterRoutes.Gamer(s, user);
			var uuids = body["uuids"].Select(u => (int)u).ToArray();
			int gold = 0;
			foreach (int uuid in uuids)
			{
				JObject item = Item(gamer, map == "souls" ? 1 : 2, uuid);
				if (((int?)item["equippedBy"] ?? 0) != 0)
				{
					throw new ServerError(400, 4003, "worn equipment can't be sold");
				}
				gold += (int)s.Data("master.json")[table][(string)item["id"]]["SellValue"];
			}
			var removed = new JObject();
			foreach (int uuid in uuids)
			{
				((JObject)gamer[map]).Remove(uuid.ToString());
				removed[uuid.ToString()] = null;
			}
			gamer["gold"] = (long)gamer["gold"] + gold;
			JObject reply = RosterRoutes.Updated(gamer, new JObject { ["gold"] = gamer["gold"], [map] = removed });
			reply["result"]["uuids"] = new JArray(uuids);
			reply["result"]["price"] = gold;
			return reply;
		}

		static JObject Sell(LocalGameServer s, string user, string map, string table, int uuid)
		{
			JObject gamer = RosterRoutes.Gamer(s, user);
			JObject item = Item(gamer, map == "souls" ? 1 : 2, uuid);
			if (((int?)item["equippedBy"] ?? 0) != 0)
			{
				throw new ServerError(400, 4003, "worn equipment can't be sold");
			}
			int gold = (int)s.Data("master.json")[table][(string)item["id"]]["SellValue"];
			((JObject)gamer[map]).Remove(uuid.ToString());
			gamer["gold"] = (long)gamer["gold"] + gold;
			return RosterRoutes.Updated(gamer, new JObject { ["gold"] = gamer["gold"], [map] = new JObject { [uuid.ToString()] = null } });
		}
	}
}
