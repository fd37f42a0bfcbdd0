// Stand-in for the game server's squad endpoints: preset slots (/gamer/getPresets, /gamer/savePreset)
// kept in the player's state by slot id, and the squads of one mode (/gamer/setDecks, as
// SquadModel.SaveDecks sends them) kept as the player's deck maps ({"0": {"chars": [...]}}).
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public class SquadRoutes : IRoutes
	{
		public void Register(LocalGameServer s)
		{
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
		}

		static readonly string[] DeckMaps = { "decks", "pvpDecks", "ugsDecks", "platoonDecks", "raidDecks" };

		static JObject Presets(LocalGameServer s, string user)
		{
			JObject player = s.Player(user);
			return (JObject)(player["presets"] ?? (player["presets"] = new JObject()));
		}
	}
}
