// Stand-in for the game server's store endpoints: a gold pack or extra inventory slots, as the
// master data's Purchase rows (data/master.json) give them. Their premium price is charged by the
// billing service, not by this server.
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public class StoreRoutes : IRoutes
	{
		public void Register(LocalGameServer s)
		{
			s.Route("POST /purchase/product", (user, request, body) =>
			{
				JToken purchase = Purchase(s, body["productId"] == null ? 0 : (int)body["productId"]);
				if (purchase == null || !(bool)purchase["IsGold"])
				{
					throw new ServerError(400, 4003, "no such gold pack");
				}
				return Grant(s, user, "gold", (int)purchase["Quantity"]);
			});
			s.Route("POST /purchase/charSlots", (user, request, body) => Grant(s, user, "extraCharacterSlots", (int)Purchase(s, 100)["Quantity"]));
			s.Route("POST /purchase/soulSlots", (user, request, body) => Grant(s, user, "extraSoulSlots", (int)Purchase(s, 101)["Quantity"]));
			s.Route("POST /purchase/gearSlots", (user, request, body) => Grant(s, user, "extraGearSlots", (int)Purchase(s, 102)["Quantity"]));
		}

		static JToken Purchase(LocalGameServer s, int id)
		{
			return s.Data("master.json")["Purchase"][id.ToString()];
		}

		/// <summary>Adds the amount to the gamer's field and answers the changed gamer.</summary>
		static JObject Grant(LocalGameServer s, string user, string field, int amount)
		{
			JObject gamer = (JObject)s.Player(user)["gamer"];
			gamer[field] = (gamer[field] == null ? 0 : (int)gamer[field]) + amount;
			var changed = new JObject { ["id"] = gamer["id"], [field] = gamer[field] };
			return LocalGameServer.Result(new JObject { ["updated"] = new JObject { ["Gamer"] = new JArray(changed) } });
		}
	}
}
