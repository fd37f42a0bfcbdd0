// Stand-in for the game server's squad endpoints: preset slots (/gamer/getPresets, /gamer/savePreset)
// kept in the player's state by slot id, and the squads of one mode (/gamer/setDecks, as
// SquadModel.SaveDecks sends them) kept as the player's deck maps ({"0": {"chars": [...]}}), and
// research (/research/assign, /research/remove): a commander works on an unlocked research of the
// master data (data/master.json "Research") until its Duration (hours) has passed on the server's clock;
// the next read of the gamer (the login's /gamer/refresh) then finds it complete (CompleteResearch). Items
// (data/squad.json): /item/useSPItem spends one boost item of the running strategy-point event
// (the client names none; the login's event status carries the event) and counts it in the gamer's
// event; /item/usePermanenceItem spends one permanence item on a commander of the event, whose event
// state (HP, cooldown) starts afresh.
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public class SquadRoutes : IRoutes
	{
		public void Register(LocalGameServer s)
		{
			// The strategy-point event is live from the login on.
			s.LoggingIn += (user, login) => ((JArray)login["eventStatus"]["events"]).Add(s.Data("squad.json")["spEvent"]);
			s.Route("GET /gamer/getPresets", (user, request, body) =>
				LocalGameServer.Result(new JObject { ["slots"] = Presets(s, user).DeepClone() }));
			s.Route("POST /gamer/savePreset", (user, request, body) =>
			{
				int slot = (int)body["slotId"];
				if (slot < 0 || slot >= ((int?)s.Player(user)["gamer"]["maxPresets"] ?? 5))
				{
					throw new ServerError(400, 5001, "no such preset slot");
				}
				Presets(s, user)[slot.ToString()] = body["slotInfo"];
				return LocalGameServer.Result(new JObject());
			});
			s.Route("POST /gamer/setDecks", (user, request, body) =>
			{
				int deckType;
				JObject gamer = RosterRoutes.Gamer(s, user);
				if (!int.TryParse(request.QueryString["deckType"], out deckType) || deckType < 0 || deckType >= DeckMaps.Length)
				{
					throw new ServerError(400, 5002, "no such deck type");
				}
				var decks = new JObject();
				var seen = new System.Collections.Generic.HashSet<int>();
				int index = 0;
				foreach (JArray ids in body["decks"])
				{
					foreach (int id in ids.Values<int>())
					{
						if (id > 0 && (gamer["characters"][id.ToString()] == null || !seen.Add(id)))
						{
							throw new ServerError(400, 5003, "commander not owned or twice in the squads: " + id);
						}
					}
					var deck = new JObject { ["chars"] = ids };
					if (body["deck_mods"] != null && body["deck_mods"][index] != null && body["deck_mods"][index].Type != JTokenType.Null)
					{
						deck.Merge(body["deck_mods"][index]);
					}
					decks[(index++).ToString()] = deck;
				}
				gamer[DeckMaps[deckType]] = decks;
				return LocalGameServer.Result(new JObject());
			});
			s.Route("POST /research/assign", (user, request, body) =>
			{
				JObject gamer = RosterRoutes.Gamer(s, user);
				int researchId = (int)body["research_id"];
				int characterId = (int)body["char_id"];
				RosterRoutes.Owned(gamer, characterId);
				JToken research = s.Data("master.json")["Research"]?[researchId.ToString()];
				if (research == null)
				{
					throw new ServerError(400, 5004, "no such research: " + researchId);
				}
				JObject state = Research(gamer);
				var complete = state["completeItems"].Values<int>().ToList();
				if (complete.Contains(researchId) && !(bool)research["Repeat"])
				{
					throw new ServerError(400, 5005, "research already complete");
				}
				if (research["Requires"].Values<int>().Any(id => !complete.Contains(id)))
				{
					throw new ServerError(400, 5006, "research still locked");
				}
				var items = (JObject)state["progressingItems"];
				var changed = new JObject();
				// A commander works on one research at a time: the one it leaves is paused.
				foreach (var item in items.Properties().Where(p => (int)p.Value["assignedCharacter"] == characterId && p.Name != researchId.ToString()))
				{
					item.Value["assignedCharacter"] = 0;
					item.Value["completeTime"] = System.DateTime.MaxValue;
					changed[item.Name] = item.Value.DeepClone();
				}
				items[researchId.ToString()] = new JObject
				{
					["id"] = researchId,
					["assignedCharacter"] = characterId,
					["completeTime"] = s.Now.UtcDateTime.AddHours((double)research["Duration"]),
					["savedProgression"] = 0,
				};
				changed[researchId.ToString()] = items[researchId.ToString()].DeepClone();
				return RosterRoutes.Updated(gamer, new JObject { ["research"] = new JObject { ["progressingItems"] = changed } });
			});
			s.Route("POST /research/remove", (user, request, body) =>
			{
				JObject gamer = RosterRoutes.Gamer(s, user);
				string researchId = ((int)body["research_id"]).ToString();
				var items = (JObject)Research(gamer)["progressingItems"];
				if (items[researchId] == null)
				{
					throw new ServerError(400, 5007, "no commander works on research " + researchId);
				}
				items.Remove(researchId);
				return RosterRoutes.Updated(gamer, new JObject { ["research"] = new JObject { ["progressingItems"] = new JObject { [researchId] = null } } });
			});
			s.Route("POST /item/useSPItem", (user, request, body) =>
			{
				JObject gamer = RosterRoutes.Gamer(s, user);
				JToken evt = s.Data("squad.json")["spEvent"];
				int itemId = (int)evt["contents"]["spItemId"];
				JObject changes = Spend(gamer, itemId);
				JObject events = Child(gamer, "events");
				JObject data = Child(events, (string)evt["id"]);
				var used = (JArray)(data["spItemsUsed"] ?? (data["spItemsUsed"] = new JArray()));
				JToken entry = used.FirstOrDefault(u => (int)u["id"] == itemId);
				if (entry == null)
				{
					used.Add(entry = new JObject { ["id"] = itemId, ["amount"] = 0 });
				}
				entry["amount"] = (int)entry["amount"] + 1;
				changes["events"] = new JObject { [(string)evt["id"]] = data.DeepClone() };
				return RosterRoutes.Updated(gamer, changes);
			});
			s.Route("POST /item/usePermanenceItem", (user, request, body) =>
			{
				JObject gamer = RosterRoutes.Gamer(s, user);
				int itemId = (int)body["itemId"];
				if (!s.Data("squad.json")["permanenceItems"].Values<int>().Contains(itemId))
				{
					throw new ServerError(400, 5008, "not a permanence item: " + itemId);
				}
				RosterRoutes.Owned(gamer, (int)body["characterId"]);
				string characterId = ((int)body["characterId"]).ToString();
				JObject chars = gamer["sd"]?[((int)body["eventId"]).ToString()]?["chars"] as JObject;
				if (chars == null || chars[characterId] == null)
				{
					throw new ServerError(400, 5009, "the commander has no state in the event");
				}
				JObject changes = Spend(gamer, itemId);
				chars.Remove(characterId);
				changes["sd"] = new JObject { [((int)body["eventId"]).ToString()] = new JObject { ["chars"] = new JObject { [characterId] = null } } };
				return RosterRoutes.Updated(gamer, changes);
			});
		}

		static readonly string[] DeckMaps = { "decks", "pvpDecks", "ugsDecks", "platoonDecks", "raidDecks" };

		/// <summary>One of the item is spent (refused when the gamer has none): the items change.</summary>
		static JObject Spend(JObject gamer, int itemId)
		{
			JObject items = Child(gamer, "items");
			string key = itemId.ToString();
			int held = items[key] == null ? 0 : (int)items[key]["quantity"];
			if (held < 1)
			{
				throw new ServerError(400, 2002, "no item " + itemId + " left");
			}
			items[key] = new JObject { ["itemId"] = itemId, ["quantity"] = held - 1 };
			return new JObject { ["items"] = new JObject { [key] = items[key].DeepClone() } };
		}

		static JObject Child(JObject parent, string name)
		{
			return (JObject)(parent[name] ?? (parent[name] = new JObject()));
		}

		/// <summary>
		/// Moves each research whose complete time has passed into the gamer's complete ones, which frees
		/// its commander; the change goes into changed (the Gamer patch of the reply).
		/// </summary>
		internal static void CompleteResearch(LocalGameServer s, JObject gamer, JObject changed)
		{
			var state = Research(gamer);
			var done = ((JObject)state["progressingItems"]).Properties().Where(p => (int)p.Value["assignedCharacter"] != 0 && (System.DateTime)p.Value["completeTime"] <= s.Now.UtcDateTime).ToList();
			if (done.Count == 0)
			{
				return;
			}
			var removed = new JObject();
			foreach (var item in done)
			{
				item.Remove();
				removed[item.Name] = null;
				if (!state["completeItems"].Any(id => (string)id == item.Name))
				{
					((JArray)state["completeItems"]).Add(int.Parse(item.Name));
				}
			}
			changed["research"] = new JObject { ["completeItems"] = state["completeItems"].DeepClone(), ["progressingItems"] = removed };
		}

		static JObject Research(JObject gamer)
		{
			var state = (JObject)(gamer["research"] ?? (gamer["research"] = new JObject()));
			if (state["completeItems"] == null)
			{
				state["completeItems"] = new JArray();
			}
			if (state["progressingItems"] == null)
			{
				state["progressingItems"] = new JObject();
			}
			return state;
		}

		static JObject Presets(LocalGameServer s, string user)
		{
			JObject player = s.Player(user);
			return (JObject)(player["presets"] ?? (player["presets"] = new JObject()));
		}
	}
}
