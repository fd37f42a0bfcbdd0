// Game-server stand-in: the billing SDK's side of the premium-currency ledger ("asc" in the
// player's state, 0 at first). The billing stand-in (stubs/SELLEVAN/Bank.cs) reads its wallet here
// through the SDK web channel (/bank/wallet) and credits a purchase that the store answered paid
// (/bank/credit, which only a test's own BankTestHook answer reaches); every spend of the game's
// routes is charged through LocalGameServer.ChargePremium.
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public class BankRoutes : IRoutes
	{
		public void Register(LocalGameServer s)
		{
			s.Route("GET /bank/wallet", (user, request, body) => Wallet(s, user));
			s.Route("POST /bank/credit", (user, request, body) =>
			{
				int amount = (int?)body["amount"] ?? 0;
				if (amount <= 0)
				{
					throw new ServerError(400, 0, "nothing to credit");
				}
				var player = s.Player(user);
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
