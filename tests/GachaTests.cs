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
}
