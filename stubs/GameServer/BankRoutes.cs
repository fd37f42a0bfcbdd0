// Game-server stand-in: the billing SDK's side of the premium-currency ledger ("asc" in the
// player's state, 0 at first). The billing stand-in (stubs/SELLEVAN/Bank.cs) reads its wallet here
// through the SDK web channel (/bank/wallet) and credits a purchase that the store answered paid
// (/bank/credit, which only a test's own BankTestHook answer reaches); every spend of the game's
// routes is charged through LocalGameServer.ChargePremium. The store's catalogue (/bank/bundles) is the
// master data's ShopItem SKUs at the prices data/bank.json gives them, as the app store lists them. A
// purchase of a shop item's SKU is counted under the item (gamer.shopItemPurchases, which the client's
// ShopBundle.PurchasesLeft reads), up to its PurchaseLimit, and gives the master Reward rows under the
// item's id (the bundle's contents, as CurrencyPopupModel.RewardId finds them). The SDK's reply is the
// wallet alone, so the gamer's changes wait in the player's gamerChanges for the client's next
// /gamer/refresh (CurrencyPopupModel.CompleteBankTransaction).
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public class BankRoutes : IRoutes
	{
		public void Register(LocalGameServer s)
		{
			s.Route("GET /bank/wallet", (user, request, body) => Wallet(s, user));
			s.Route("GET /bank/bundles", (user, request, body) =>
			{
				var prices = s.Data("bank.json")["products"];
				var skus = ((JObject)s.Data("master.json")["ShopItem"]).PropertyValues().SelectMany(i => i["Skus"]).Select(k => (string)k);
				return new JObject { ["bundles"] = new JArray(skus.Where(k => prices[k] != null).Select(k => new JObject(new JProperty("sku", k), ((JObject)prices[k]).Properties()))) };
			});
			s.Route("POST /bank/credit", (user, request, body) =>
			{
				int amount = (int?)body["amount"] ?? 0;
				if (amount <= 0)
				{
					throw new ServerError(400, 0, "nothing to credit");
				}
				var player = s.Player(user);
				var master = s.Data("master.json");
				var item = ((JObject)master["ShopItem"]).PropertyValues().FirstOrDefault(i => i["Skus"].Any(k => (string)k == (string)body["sku"]));
				if (item != null)
				{
					var gamer = (JObject)player["gamer"];
					var purchases = (JObject)(gamer["shopItemPurchases"] ?? (gamer["shopItemPurchases"] = new JObject()));
					int bought = (int?)purchases[(string)item["Id"]] ?? 0;
					if ((int)item["PurchaseLimit"] > 0 && bought >= (int)item["PurchaseLimit"])
					{
						throw new ServerError(400, 0, "purchase limit reached");
					}
					purchases[(string)item["Id"]] = bought + 1;
					var changed = (JObject)(player["gamerChanges"] ?? (player["gamerChanges"] = new JObject()));
					changed["shopItemPurchases"] = purchases.DeepClone();
					foreach (var reward in master["Reward"].Where(r => (long)r["RewardId"] == (long)item["Id"]))
					{
						RosterRoutes.Grant(s, gamer, (int)reward["ProductType"], (int)reward["ProductId"], (int)reward["Quantity"], changed);
					}
				}
				player["asc"] = ((int?)player["asc"] ?? 0) + amount;
				player["ascBought"] = ((int?)player["ascBought"] ?? 0) + amount;
				return Wallet(s, user);
			});
		}

		static JObject Wallet(LocalGameServer s, string user)
		{
			return new JObject { ["balance"] = (int?)s.Player(user)["asc"] ?? 0 };
		}
	}
}
