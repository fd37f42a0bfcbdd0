using System.Collections.Generic;
using System.Linq;
using BridaFen.Common;
using BridaFen.Supernova.Client;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class GachaTests : GameServerTest
{
	/// <summary>
	/// /gacha as SceneRouter.ToGachaListScene reads it, then /gacha/spin with the parameters
	/// GachaSceneController.GachaSpin sends for the offer's current cost.
	/// </summary>
	SupernovaResponseData<GachaResponse> Spin(int gachaId, int displayOrder)
	{
		var list = Request<SupernovaResponseData<GachaResponse>>("/gacha");
		Gacha gacha = list.Result.GetAvailableGachas().Find(g => g.Id == gachaId);
		Gacha.GachaOffer offer = gacha.GachaOffers.First(o => o.DisplayOrder == displayOrder);
		Gacha.CurrencyCost cost = offer.CurrentCost;
		var parameters = new Dictionary<string, object>
		{
			{ "offerId", offer.Id }, { "currencyId", cost.CurrencyId }, { "paymentType", cost.PaymentType }
		};
		SupernovaResponseData<GachaResponse> spin = null;
		Singleton<BBRequest>.Instance.Post<SupernovaResponseData<GachaResponse>>("/gacha/spin", parameters, r => spin = r, true);
		Engine.Run(2000, () => spin != null, 2);
		return spin;
	}

	/// <summary>Pact tickets (item 5) in the server's and the client's gamer alike.</summary>
	void GiveTickets(int quantity)
	{
		PlayerGamer()["items"] = new JObject { ["5"] = new JObject { ["itemId"] = 5, ["quantity"] = quantity } };
		SuperNovaModelManager.Instance.Get<Gamer>().Items["5"] = new Gamer.Item { ItemId = 5, Quantity = quantity };
	}

	static T TopView<T>() where T : BridaFen.MVP.View
	{
		var stack = BridaFen.MVP.MVPStack.Instance;
		Engine.Run(2000, () => Object.FindObjectsOfType<T>().Any(v => v.StackItem == stack.Peek()), 2);
		return Object.FindObjectsOfType<T>().Single(v => v.StackItem == stack.Peek());
	}

	JObject PlayerGamer()
	{
		return (JObject)server.Player(SELLEVAN.LCDSDK.CurrentUser.userId.ToString())["gamer"];
	}

	[Fact]
	public void SpinDrawsFromTheOfferPoolAndAddsTheDrawnCommandersToTheGamer()
	{
		LogInToHome();
		int before = SuperNovaModelManager.Instance.Get<Gamer>().Characters.Count;

		var spin = Spin(1, 1);

		Assert.True(spin.Success);
		var pool = Data("gacha.json")["pools"]["11"].Select(p => (int)p["productId"]).ToList();
		GachaResponse.GachaResult drawn = Assert.Single(spin.Result.GachaResults);
		Assert.Contains(drawn.ProductId, pool);
		var characters = SuperNovaModelManager.Instance.Get<Gamer>().Characters;
		Assert.Equal(before + 1, characters.Count);
		Assert.Contains(characters.Values, c => c.CharacterId == drawn.ProductId);
	}

	[Fact]
	public void ItemPricedSpinTakesTheItemsAndDrawsTheOffersSpinCount()
	{
		LogInToHome();
		PlayerGamer()["items"] = new JObject { ["5"] = new JObject { ["itemId"] = 5, ["quantity"] = 3 } };

		var spin = Spin(1, 2);

		Assert.Equal(2, spin.Result.GachaResults.Length);
		Assert.Equal(2, (int)PlayerGamer()["items"]["5"]["quantity"]);
		Assert.Equal(2, SuperNovaModelManager.Instance.Get<Gamer>().ItemBalance(5));
	}

	[Fact]
	public void GlobalLimitReachedMakesTheDrawUnavailable()
	{
		LogInToHome();
		var limits = new Dictionary<string, GachaSync.GachaRefreshItem>
		{
			{ "1", new GachaSync.GachaRefreshItem { Purchased = 10, Max = 10 } },
			{ "2", new GachaSync.GachaRefreshItem { Purchased = 3, Max = 10 } }
		};
		new GachaRefreshResponse { GachaRefreshInfo = limits };
		var soldOut = new Gacha { Id = 1 };
		var open = new Gacha { Id = 2 };

		var available = new List<bool>();
		var bar = new GameObject("limit").AddComponent<GachaGlobalLimitBarController>();
		bar.Init(soldOut.Id, available.Add);
		bar.Init(open.Id, available.Add);
		bar.Init(3, available.Add);

		Assert.True(soldOut.IsSoldOutByGlobalLimit);
		Assert.False(open.IsSoldOutByGlobalLimit);
		Assert.Equal(new[] { false, true, true }, available);
		Assert.False(bar.gameObject.activeSelf);
	}
	[Fact]
	public void GachaRouteOpensTheListAndTheGachaWhoseTicketPactSpinsIntoTheResultsScene()
	{
		LogInToHome();
		GiveTickets(1);
		var stack = Singleton<BridaFen.MVP.MVPStack>.Instance;

		SceneRouter.ToGachaScene(1);
		Engine.Run(2000, () => Object.FindObjectOfType<GachaSceneController>() != null && !stack.IsLoading, 2);
		// The list is kept under the gacha as history (shown on back), the gacha is on top.
		Assert.Equal(new[] { "GachaScene" }, Engine.LoadedScenes.Skip(3).ToArray());
		Assert.Equal(2, stack.Depth);

		var gacha = Object.FindObjectOfType<GachaSceneController>();
		gacha.OnItemSelected(((GachaSceneModel)gacha.StackItem.Model).Gacha.GachaOffers.First(o => o.Id == 12));
		Engine.Run(2000, () => Object.FindObjectOfType<GachaResultSceneController>() != null && !stack.IsLoading, 2);

		var result = Object.FindObjectOfType<GachaResultSceneController>();
		Assert.Equal(1, stack.Depth);
		Assert.Equal(2, ((GachaResultModel)result.StackItem.Model).GachaResponse.GachaResults.Length);
		Assert.Equal(0, (int)PlayerGamer()["items"]["5"]["quantity"]);

		// Next goes back to the gacha over its list, now skipping the confirmation; the first draw
		// of gacha 1 first asks once about pact notifications, and either answer goes on.
		result.OnNextClick();
		TopView<BridaFen.SceneTransitionManager.StandardPopupController>().OnLeftButton();
		var again = TopView<GachaSceneController>();
		Assert.True(((GachaSceneModel)again.StackItem.Model).SkipConfirmation);
	}
}
