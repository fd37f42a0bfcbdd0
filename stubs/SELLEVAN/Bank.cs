// Stand-in for the SELLEVAN SDK's billing (SELLEVAN.Bank, SELLEVAN.Bank.Datastore): the virtual-currency
// bundles on sale (VCBundle), the player's wallet (Wallet) and the bundle catalogue (BankDatastore).
// The wallet is the game server's premium-currency ledger, read through the SDK web channel
// (/bank/wallet). The catalogue is the products the server sells (/bank/bundles: the master data's shop
// item SKUs at their store prices). There is no store on this machine, so it answers unpaid: a purchase
// ends as cancelled. Only a test's own BankTestHook answer pays, crediting the ledger (/bank/credit).
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using SELLEVAN.Internal.Web;

namespace SELLEVAN.Bank
{
	/// <summary>A bundle of virtual currency on sale in the store.</summary>
	public class VCBundle
	{
		public VCBundle(string sku, int value, string detail, string displayPrice)
		{
			this.sku = sku;
			this.value = value;
			this.detail = detail;
			this.displayPrice = displayPrice;
		}

		public string sku { get; private set; }

		/// <summary>The amount of currency the bundle gives.</summary>
		public int value { get; private set; }

		public string detail { get; private set; }

		public string displayPrice { get; private set; }

		/// <summary>Buys the bundle; onDone gets the wallet after the purchase, or an error.</summary>
		public void Purchase(Action<Wallet, SELLEVANError> onDone)
		{
			SELLEVANError error = BankTestHook.PurchaseAnswer != null
				? BankTestHook.PurchaseAnswer(this)
				: new SELLEVANError(SELLEVANError.ErrorType.USERCANCEL, 0, "No store on this device: the purchase did not take place.");
			if (error != null)
			{
				if (onDone != null)
				{
					onDone(null, error);
				}
				return;
			}
			SDKWebUtil.ExecuteNow("POST", "/bank/credit", new Dictionary<string, object> { { "amount", value }, { "sku", sku } }, new Wallet.Reply(onDone));
		}
	}

	/// <summary>The player's balance of virtual currency.</summary>
	public class Wallet
	{
		public Wallet(int balance)
		{
			this.balance = balance;
		}

		public int balance { get; private set; }

		/// <summary>The ledger's balance, from the server; onDone gets it, or an error.</summary>
		public static void GetCurrentBalance(Action<Wallet, SELLEVANError> onDone)
		{
			SDKWebUtil.ExecuteNow("GET", "/bank/wallet", null, new Reply(onDone));
		}

		/// <summary>A wallet reply of the SDK web channel ({"balance": n}) handed on as a Wallet.</summary>
		internal class Reply : SDKWebCallbackHandler
		{
			readonly Action<Wallet, SELLEVANError> onDone;

			internal Reply(Action<Wallet, SELLEVANError> onDone)
			{
				this.onDone = onDone;
			}

			public void onSuccess(string message)
			{
				if (onDone != null)
				{
					onDone(new Wallet((int)JObject.Parse(message)["balance"]), null);
				}
			}

			public void onFailure(string message)
			{
				if (onDone != null)
				{
					onDone(null, new SELLEVANError(SELLEVANError.ErrorType.NETWORK, 0, message));
				}
			}
		}
	}

	/// <summary>
	/// For tests only: what the billing stand-in answers. By default a purchase is cancelled.
	/// </summary>
	public static class BankTestHook
	{
		/// <summary>Answer to a purchase: null error means paid. Null hook means the default (cancelled).</summary>
		public static Func<VCBundle, SELLEVANError> PurchaseAnswer;

		/// <summary>Back to unpaid.</summary>
		public static void Reset()
		{
			PurchaseAnswer = null;
		}
	}
}

namespace SELLEVAN.Bank.Datastore
{
	/// <summary>The store's catalogue of bundles.</summary>
	public static class BankDatastore
	{
		/// <summary>Fetches the bundles on sale from the server; onDone gets the list, or an error.</summary>
		public static void GetBundles(Action<List<VCBundle>, SELLEVANError> onDone)
		{
			SDKWebUtil.ExecuteNow("GET", "/bank/bundles", null, new Reply(onDone));
		}

		/// <summary>A catalogue reply of the SDK web channel ({"bundles": [...]}) handed on as bundles.</summary>
		class Reply : SELLEVAN.Internal.Web.SDKWebCallbackHandler
		{
			readonly Action<List<VCBundle>, SELLEVANError> onDone;

			internal Reply(Action<List<VCBundle>, SELLEVANError> onDone)
			{
				this.onDone = onDone;
			}

			public void onSuccess(string message)
			{
				var bundles = new List<VCBundle>();
				foreach (var b in Newtonsoft.Json.Linq.JObject.Parse(message)["bundles"])
				{
					bundles.Add(new VCBundle((string)b["sku"], (int)b["value"], (string)b["detail"], (string)b["displayPrice"]));
				}
				if (onDone != null)
				{
					onDone(bundles, null);
				}
			}

			public void onFailure(string message)
			{
				if (onDone != null)
				{
					onDone(null, new SELLEVANError(SELLEVANError.ErrorType.NETWORK, 0, message));
				}
			}
		}
	}
}
