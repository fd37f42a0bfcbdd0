// Stand-in for the game server's store endpoints: a gold pack or extra inventory slots, as the
// master data's Purchase rows (data/master.json) give them, for their premium price (AscCost)
// charged on the server's ledger.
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
				return Grant(s, user, "gold", purchase);
			});
			s.Route("POST /purchase/charSlots", (user, request, body) => Grant(s, user, "extraCharacterSlots", Purchase(s, 100)));
			s.Route("POST /purchase/soulSlots", (user, request, body) => Grant(s, user, "extraSoulSlots", Purchase(s, 101)));
			s.Route("POST /purchase/gearSlots", (user, request, body) => Grant(s, user, "extraGearSlots", Purchase(s, 102)));
		}

		static JToken Purchase(LocalGameServer s, int id)
		{
			return s.Data("master.json")["Purchase"][id.ToString()];
		}

		/// <summary>Charges the purchase's price, adds its quantity to the gamer's field and answers the changed gamer.</summary>
		static JObject Grant(LocalGameServer s, string user, string field, JToken purchase)
		{
			s.ChargePremium(user, (int)purchase["AscCost"]);
			int amount = (int)purchase["Quantity"];
			JObject gamer = (JObject)s.Player(user)["gamer"];
			gamer[field] = (gamer[field] == null ? 0 : (int)gamer[field]) + amount;
			var changed = new JObject { ["id"] = gamer["id"], [field] = gamer[field] };
			return LocalGameServer.Result(new JObject { ["updated"] = new JObject { ["Gamer"] = new JArray(changed) } });
		}
	}
}
