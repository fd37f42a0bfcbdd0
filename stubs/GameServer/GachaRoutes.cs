// Stand-in for the game server's gacha endpoints: the offers on show (data/gacha.json) and a spin
// that charges the offer's item price, or its premium price on the server's ledger, and draws its
// spin count from the offer's pool by weight; a commander that does not fit the roster goes to the gift inbox.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public class GachaRoutes : IRoutes
	{
		const int PaymentPremium = 1;
		const int PaymentCurrency = 2;
		const int ProductCharacter = 1;

		readonly Random random = new Random();

		public void Register(LocalGameServer s)
		{
			s.Route("GET /gacha", (user, request, body) => LocalGameServer.Result(new JObject
			{
				["availableGachas"] = s.Data("gacha.json")["availableGachas"]
			}));
			s.Route("POST /gacha/spin", (user, request, body) => Spin(s, user, body));
		}

		JObject Spin(LocalGameServer s, string user, JObject body)
		{
			JToken data = s.Data("gacha.json");
			int offerId = (int)body["offerId"];
			JToken offer = data["availableGachas"].Children<JProperty>().SelectMany(tab => tab.Value)
				.SelectMany(g => g["gachaOffers"]).FirstOrDefault(o => (int)o["id"] == offerId);
			if (offer == null)
			{
				throw new ServerError(404, 4040, "no such offer " + offerId);
			}
			if ((int)body["paymentType"] != (int)offer["paymentType"] || (int)body["currencyId"] != (int)offer["currencyId"])
			{
				throw new ServerError(400, 4001, "the offer is not paid that way");
			}

			JObject gamer = (JObject)s.Player(user)["gamer"];
			var changed = new JObject { ["id"] = gamer["id"] };
			if ((int)offer["paymentType"] == PaymentPremium)
			{
				s.ChargePremium(user, (int)offer["price"]);
			}
			if ((int)offer["paymentType"] == PaymentCurrency)
			{
				string itemId = (string)offer["currencyId"];
				JObject items = Child(gamer, "items");
				int held = items[itemId] == null ? 0 : (int)items[itemId]["quantity"];
				if (held < (int)offer["price"])
				{
					throw new ServerError(400, 4002, "not enough items to spin");
				}
				items[itemId] = new JObject { ["itemId"] = (int)offer["currencyId"], ["quantity"] = held - (int)offer["price"] };
				changed["items"] = new JObject { [itemId] = items[itemId] };
			}

			JArray pool = (JArray)data["pools"][offerId.ToString()];
			var results = new JArray();
			for (int i = 0; i < (int)offer["spinCount"]; i++)
			{
				JToken drawn = Draw(pool);
				var extraResults = new JArray();
				results.Add(new JObject
				{
					["productType"] = drawn["productType"],
					["productId"] = drawn["productId"],
					["quantity"] = 1,
					["extraResults"] = extraResults
				});
				if ((int)drawn["productType"] == ProductCharacter)
				{
					// The drawn commander, keyed and its duplicate handled as the roster does; one that
					// does not fit the roster goes to the gift inbox, as the results tell.
					string kind = RosterRoutes.Grant(s, gamer, ProductCharacter, (int)drawn["productId"], 1, changed)
						?? SocialRoutes.ToInbox(s, user, ProductCharacter, (int)drawn["productId"]);
					extraResults.Add(new JObject
					{
						["type"] = ProductCharacter,
						["contents"] = new JObject { ["type"] = kind, ["charId"] = drawn["productId"], ["value"] = 1 }
					});
				}
			}
			return LocalGameServer.Result(new JObject
			{
				["gachaResult"] = results,
				["updated"] = new JObject { ["Gamer"] = new JArray(changed) }
			});
		}

		JToken Draw(JArray pool)
		{
			int roll = random.Next(pool.Sum(p => (int)p["weight"]));
			foreach (JToken product in pool)
			{
				roll -= (int)product["weight"];
				if (roll < 0)
				{
					return product;
				}
			}
			return pool.Last;
		}

		static JObject Child(JObject parent, string name)
		{
			if (parent[name] == null)
			{
				parent[name] = new JObject();
			}
			return (JObject)parent[name];
		}
	}
}
