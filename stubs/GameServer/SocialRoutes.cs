// Game-server stand-in: the gift inbox (/gift/list, /gift/claim, /gift/claimAll). A player's gifts
// start from data/gifts.json and are kept in the player's state; a claimed gift gives its item,
// commander, soul or gear to the gamer and the reply's "updated" block carries what changed.
// News read marks (/news/markread): the ids go to the gamer's readNews, sent back in "updated".
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public class SocialRoutes : IRoutes
	{
		public void Register(LocalGameServer s)
		{
			s.Route("GET /gift/list", (user, request, body) =>
				LocalGameServer.Result(new JObject { ["gifts"] = Gifts(s, user) }));
			s.Route("POST /gift/claim", (user, request, body) =>
			{
				int id = (int)body["claimId"];
				var gift = Gifts(s, user).FirstOrDefault(g => (int)g["id"] == id);
				if (gift == null)
				{
					throw new ServerError(400, 1012001, "no such gift");
				}
				return Claim(s, user, new[] { (JObject)gift });
			});
			s.Route("POST /gift/claimAll", (user, request, body) =>
				Claim(s, user, Gifts(s, user).Cast<JObject>().ToArray()));
			s.Route("POST /news/markread", (user, request, body) =>
			{
				var gamer = (JObject)s.Player(user)["gamer"];
				var read = (JArray)(gamer["readNews"] ?? (gamer["readNews"] = new JArray()));
				foreach (var id in (JArray)body["newsIds"])
				{
					if (!read.Any(r => (int)r == (int)id))
					{
						read.Add((int)id);
					}
				}
				return LocalGameServer.Result(new JObject
				{
					["updated"] = new JObject { ["Gamer"] = new JArray(new JObject { ["id"] = gamer["id"], ["readNews"] = read.DeepClone() }) },
				});
			});
		}

		static JArray Gifts(LocalGameServer s, string user)
		{
			var player = s.Player(user);
			if (player["gifts"] == null)
			{
				player["gifts"] = s.Data("gifts.json");
			}
			return (JArray)player["gifts"];
		}

		/// <summary>A product that does not fit joins the inbox as a gift; its result type is the client's GetCharacterType Inbox.</summary>
		internal static string ToInbox(LocalGameServer s, string user, int type, int value)
		{
			var gifts = Gifts(s, user);
			var player = s.Player(user);
			int id = (int?)player["nextGiftId"] ?? s.Data("gifts.json").Max(g => (int)g["id"]) + 1;
			player["nextGiftId"] = id + 1;
			long now = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			gifts.Add(new JObject { ["id"] = id, ["type"] = type, ["value"] = value, ["quantity"] = 1, ["expireAt"] = 2000000000, ["msg"] = "No room in the roster", ["receivedAt"] = now });
			player["gamerSync"]["giftCount"] = gifts.Count;
			return "inbox";
		}

		/// <summary>
		/// Claims the gifts: each is given to the gamer as its product type says (items, commanders,
		/// souls, gear); one that does not fit the roster or inventory stays in the inbox.
		/// </summary>
		static JObject Claim(LocalGameServer s, string user, JObject[] gifts)
		{
			var gamer = (JObject)s.Player(user)["gamer"];
			var changed = new JObject { ["id"] = gamer["id"] };
			var results = new JArray();
			foreach (var gift in gifts)
			{
				if (RosterRoutes.Grant(s, gamer, (int)gift["type"], (int)gift["value"], (int)gift["quantity"], changed) == null)
				{
					continue;
				}
				var result = (JObject)gift.DeepClone();
				result["extraResults"] = new JArray();
				results.Add(result);
				gift.Remove();
			}
			var gamerSync = (JObject)s.Player(user)["gamerSync"];
			gamerSync["giftCount"] = ((JArray)s.Player(user)["gifts"]).Count;
			return LocalGameServer.Result(new JObject
			{
				// The client reads the results by its property name (GiftClaimedResults).
				["giftClaimedResults"] = results,
				["updated"] = new JObject { ["Gamer"] = new JArray(changed) },
			});
		}
	}
}
