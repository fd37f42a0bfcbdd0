using System.Collections.Generic;
using System.Linq;
using BridaFen.Common;
using BridaFen.Supernova.Client;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class GachaTests : GameServerTest
{
	/// <summary>Gacha 1 opened as SceneRouter.ToGachaScene routes it (its list kept under it).</summary>
	static GachaSceneController OpenGacha()
	{
		SceneRouter.ToGachaScene(1);
		return TopView<GachaSceneController>();
	}

	static Gacha.GachaOffer Offer(GachaSceneController gacha, int offerId)
	{
		return ((GachaSceneModel)gacha.StackItem.Model).Gacha.GachaOffers.First(o => o.Id == offerId);
	}

	JObject PlayerGamer()
	{
		return (JObject)server.Player(SELLEVAN.LCDSDK.CurrentUser.userId.ToString())["gamer"];
	}

	[Fact]
	public void PremiumPactChargesItsPriceOnTheLedgerAndDrawsFromTheOfferPool()
	{
		LogInToHome();
		BuyPremium(60);
		var gacha = OpenGacha();
		gacha.OnItemSelected(Offer(gacha, 11));
		Engine.Run(2000, Settled(() => SuperNovaModelManager.Instance.Get<Gamer>().Characters.Count > 3), 2);

		// The 50-sigil pact leaves 10 of the 60 on the server's one ledger.
		Assert.Equal(10, (int)server.Player(SELLEVAN.LCDSDK.CurrentUser.userId.ToString())["asc"]);
		var pool = Data("gacha.json")["pools"]["11"].Select(p => (int)p["productId"]).ToList();
		// The one commander beside the new player's squad of three.
		Assert.Contains(int.Parse(Assert.Single(SuperNovaModelManager.Instance.Get<Gamer>().Characters.Keys.Except(new[] { "4", "5", "6" }))), pool);
	}

	[Fact]
	public void PremiumPactWithAFullRosterSendsTheDrawnCommanderToTheGiftInbox()
	{
		// Five of five: the inbox's 101 and region 1's 3 beside the squad; the pact's pool is 1 and 2.
		LogInToHome();
		ClaimTheGifts();
		// Region 1's reward, 100 sigils, pays the 50 of the pact.
		CampaignServerTests.ClearRegion1();
		var gacha = OpenGacha();
		gacha.OnItemSelected(Offer(gacha, 11));
		TopView<EventCutinPopupController>();
		var result = Object.FindObjectOfType<GachaResultSceneController>();
		Engine.Run(2000, () => { foreach (var shown in Object.FindObjectsOfType<EventCutinPopupController>()) shown.OnNext(); return !result.overlay.activeSelf; }, 2);
		// Once the cut-in ends, the results tell that the commander went to the inbox, where it waits.
		var popup = TopView<BridaFen.SceneTransitionManager.StandardPopupController>();
		Assert.Equal(BBLocalization.Get("gacha_too_many_commanders"), ((StandardPopupDataModel)popup.StackItem.Model).message);
		int drawn = ((GachaResultModel)result.StackItem.Model).GachaResponse.GachaResults[0].ProductId;
		Assert.Contains(server.Player(SELLEVAN.LCDSDK.CurrentUser.userId.ToString())["gifts"], g => (int)g["type"] == 1 && (int)g["value"] == drawn);
		Assert.Equal(50, (int)server.Player(SELLEVAN.LCDSDK.CurrentUser.userId.ToString())["asc"]);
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
		// The inbox's pact ticket.
		ClaimTheGifts();
		SpinThroughTheScreens();
	}

	void SpinThroughTheScreens()
	{
		var stack = Singleton<BridaFen.MVP.MVPStack>.Instance;
		var gacha = OpenGacha();
		// The list is kept under the gacha as history (shown on back), the gacha is on top.
		Assert.Equal("GachaScene", Engine.LoadedScenes.Last());
		Assert.Equal(2, stack.Depth);

		gacha.OnItemSelected(Offer(gacha, 12));
		TopView<EventCutinPopupController>();
		var result = Object.FindObjectOfType<GachaResultSceneController>();
		Assert.Equal(2, ((GachaResultModel)result.StackItem.Model).GachaResponse.GachaResults.Length);
		Assert.Equal(0, (int)PlayerGamer()["items"]["5"]["quantity"]);
		Assert.Equal(0, SuperNovaModelManager.Instance.Get<Gamer>().ItemBalance(5));
		Assert.True(result.overlay.activeSelf);

		// A tap ends the cut-in (its handler's completion action), which lifts the overlay off the results.
		Engine.Run(2000, () =>
		{
			foreach (var shown in Object.FindObjectsOfType<EventCutinPopupController>())
				shown.OnNext();
			return !result.overlay.activeSelf;
		}, 2);
		Assert.False(result.overlay.activeSelf);

		// Next goes back to the gacha over its list, now skipping the confirmation; the gacha's
		// primary pact is premium-priced, so the rating prompt (on in the master data) comes first.
		result.OnNextClick();
		TopView<RateAppPopupController>().OnAskLaterClicked();
		var again = TopView<GachaSceneController>();
		Assert.True(((GachaSceneModel)again.StackItem.Model).SkipConfirmation);
	}

	[Fact]
	public void TicketPactKeysItsCommandersAsTheRosterDoesAndPaysADuplicatesDismissGold()
	{
		LogInToHome();
		// The inbox's lancer (101) and pact ticket.
		ClaimTheGifts();
		long gold = SuperNovaModelManager.Instance.Get<Gamer>().Gold;
		var gacha = OpenGacha();
		gacha.OnItemSelected(Offer(gacha, 12));
		TopView<EventCutinPopupController>();

		// Two draws of the lancer (MaxAsc 1) the inbox gave: the first ascends it, the second, past its MaxAsc, is dismissed for its DismissGold.
		Engine.Run(2000, Settled(() => SuperNovaModelManager.Instance.Get<Gamer>().Characters["101"].Ascension == 1), 2);
		var characters = (JObject)PlayerGamer()["characters"];
		Assert.All(characters.Properties(), p => Assert.Equal(p.Name, (string)p.Value["characterId"]));
		Assert.Equal(characters.Properties().Select(p => p.Name).OrderBy(k => k), SuperNovaModelManager.Instance.Get<Gamer>().Characters.Keys.OrderBy(k => k));
		Assert.Equal(1, (int)characters["101"]["ascension"]);
		Assert.Equal(1, SuperNovaModelManager.Instance.Get<Gamer>().Characters["101"].Ascension);
		Assert.Equal(gold + 100, (long)PlayerGamer()["gold"]);
	}

	[Fact]
	public void TheCommandersInGachaButtonListsTheGachasCommandersWithItsFeaturedOne()
	{
		LogInToHome();
		OpenGacha().OnShowCharactersInGacha();
		var collection = (GachaListCollectionModel)TopView<CollectionSceneController>().StackItem.Model;
		Assert.Equal(new[] { 1, 2, 101 }, new[] { 1, 2, 4, 101, 102 }.Where(id => collection.GetCollectionState(id) == Const.CharacterCollectionState.Collected));
		Assert.True(collection.IsFeatured(101));
		Assert.False(collection.IsFeatured(1));
	}

	[Fact]
	public void PremiumPactWithTooFewSigilsOpensTheCurrencyPopupAndDrawsNothing()
	{
		LogInToHome();
		int roster = SuperNovaModelManager.Instance.Get<Gamer>().Characters.Count;
		var gacha = OpenGacha();

		// The billing stand-in answers unpaid: a balance of 0 against the price of 50.
		gacha.OnItemSelected(Offer(gacha, 11));
		Engine.Run(2000, () => BridaFen.MVP.MVPStack.Instance.Peek().Model is CurrencyPopupModel, 2);

		Assert.IsType<CurrencyPopupModel>(BridaFen.MVP.MVPStack.Instance.Peek().Model);
		Assert.Equal(roster, SuperNovaModelManager.Instance.Get<Gamer>().Characters.Count);
		Assert.Equal(roster, ((JObject)PlayerGamer()["characters"]).Count);
	}

	[Fact]
	public void TicketPactWithoutTicketsOpensTheTicketsItemPopupInsteadOfSpinning()
	{
		LogInToHome();
		var gacha = OpenGacha();

		gacha.OnItemSelected(Offer(gacha, 12));
		Engine.Run(200, () => BridaFen.MVP.MVPStack.Instance.Peek().Model is ItemPopupModel, 2);

		var popup = Assert.IsType<ItemPopupModel>(BridaFen.MVP.MVPStack.Instance.Peek().Model);
		Assert.Equal(5, popup.item.Id);
		Assert.Equal(3, ((JObject)PlayerGamer()["characters"]).Count);

		// The popup names the ticket; closing it goes back to the gacha.
		var view = TopView<ItemPopupController>();
		Assert.Equal("Pact Ticket", view.GetComponentsInChildren<UnityEngine.UI.Text>(true).Single(t => t.text != "").text);
		view.OnCloseClick();
		Engine.Run(200, () => BridaFen.MVP.MVPStack.Instance.Peek().Model is GachaSceneModel, 2);
		Assert.IsType<GachaSceneModel>(BridaFen.MVP.MVPStack.Instance.Peek().Model);
	}

	/// <summary>The new player's squad plays the first stage to its goal, which finishes the first tutorial step.</summary>
	static void ClearTheFirstStage()
	{
		var scene = CampaignServerTests.OpenStage();
		CampaignServerTests.Tap(scene, 2);
		Object.FindObjectsOfType<StageTile>().Single(t => t.TileId == 3).OnTouch();
		TopView<StageResultsPopupController>().OnNextClicked();
		TopView<StageResultsSceneController>().OnNextButton();
		Engine.Run(3000, () => Engine.LoadedScenes.Last() == "StageListScene", 2);
	}

	[Fact]
	public void TutorialGachaRevealsTheSquadsPresetCommandersOnceTheFirstStageIsCleared()
	{
		LogInToHome();
		ClearTheFirstStage();

		// A redirect button to the scene by name, as banners and notifications send it.
		var button = new GameObject("redirect").AddComponent<RedirectTo>();
		button.redirectParams = new RedirectParams(Const.RedirectType.Scene, "TutorialGachaScene");
		button.OnClick();
		var lottery = TopView<TutorialGachaSceneController>();
		var offer = Assert.Single(((TutorialGachaSceneModel)lottery.StackItem.Model).Gacha.GachaOffers);
		Assert.Equal(new[] { 5, 6 }, offer.PreviewProducts.Select(p => p.ProductId));

		// Offset 1 and 2 spins of master data's keys: the squad's second and third commanders, the ones shown.
		// The new commanders' cut-in comes first: a tap shows the next, and the last one ends it.
		lottery.OnSpinGacha();
		TopView<EventCutinPopupController>();
		Engine.Run(2000, () =>
		{
			foreach (var cutin in Object.FindObjectsOfType<EventCutinPopupController>())
				cutin.OnNext();
			return Object.FindObjectsOfType<EventCutinPopupController>().Length == 0;
		}, 2);
		var results = TopView<TutorialGachaResultsSceneController>();
		Assert.Equal(new[] { 5, 6 }, ((TutorialGachaResultsModel)results.StackItem.Model).CharacterIds);

		// Next leads on to the stage map in place of the results: with no stage in play, the stage screen's own stage 1.
		results.OnNextClick();
		Assert.True(CampaignServerTests.StageReady().field.IsTouchable);
		// The cleared stage's enemy unit is gone: stage 1 holds the player's unit alone.
		Assert.Equal(new[] { "1" }, SuperNovaModelManager.Instance.Get<GamerCurrentStage>().Units.Keys);
	}
	[Fact]
	public void GachaLayoutGivesPactsTheOffersOfTheirDisplayOrderAndBonusIconsThePrimaryOffersExtras()
	{
		LogInToHome();
		// The layout prefab as the gacha scene loads it: pacts ordered 1 to 3, two bonus icons.
		var gacha = OpenGacha();
		Engine.Run(2000, () => gacha.layoutParent.GetComponentsInChildren<GachaLayoutHandler>().Any(), 2);
		var layout = gacha.layoutParent.GetComponentsInChildren<GachaLayoutHandler>().Single();
		var pacts = layout.GetComponentsInChildren<GachaPact>(true).OrderBy(p => p.order).ToArray();
		var icons = layout.GetComponentsInChildren<GachaBonusIcon>(true).OrderBy(i => i.order).ToArray();

		Assert.Equal(new[] { "Single Pact", "Ticket Pact" }, pacts.Take(2).Select(p => p.gameObject.name));
		Assert.False(pacts[2].gameObject.activeSelf);
		Assert.Equal(12, pacts[1].GachaOffer.Id);
		Assert.Equal("2 Pacts", pacts[1].name.text);
		// The primary offer's one extra (3 potions) goes to the first bonus icon; the second hides.
		Assert.Equal("x 3", icons[0].quantity.text);
		Assert.False(icons[1].gameObject.activeSelf);
	}
	[Fact]
	public void TheGachaListsCellFromTheAssetCdnOpensItsGachaWithItsLayout()
	{
		LogInToHome();
		Singleton<WorkQueue>.Instance.StartCoroutine(SceneRouter.ToFeaturedGacha());
		TopView<GachaListSceneController>();
		Engine.Run(2000, () => Object.FindObjectsOfType<GachaListCell>(true).Any(), 2);

		var cell = Object.FindObjectsOfType<GachaListCell>(true).Single();
		Assert.Equal(1, cell.Gacha.Id);
		cell.OnItemClick();
		var gacha = TopView<GachaSceneController>();
		Engine.Run(2000, () => gacha.layoutParent.GetComponentsInChildren<GachaLayoutHandler>().Any(), 2);
		Assert.Equal("standard", gacha.layoutParent.GetComponentsInChildren<GachaLayoutHandler>().Single().Template);
	}
	[Fact]
	public void FeaturedGachaRouteShowsTheListUntilTheGachaListTutorialStepIsDone()
	{
		LogInToHome();

		Singleton<WorkQueue>.Instance.StartCoroutine(SceneRouter.ToFeaturedGacha());
		var list = TopView<GachaListSceneController>();
		Assert.Single(((GachaListModel)list.StackItem.Model).GachaResponse.GetAvailableGachas());

		// The list's cells shown, the player goes home and clears region 1, whose clears do the step;
		// then (the direct feature is on) the featured gacha opens over the list.
		Engine.Run(2000, () => Object.FindObjectsOfType<GachaListCell>(true).Any(), 2);
		SceneRouter.ReturnToHomeScene();
		Engine.Run(3000, () => Engine.LoadedScenes.Last() == "HomeScene" && !BridaFen.MVP.MVPStack.Instance.IsLoading, 2);
		CampaignServerTests.ClearRegion1();
		Singleton<WorkQueue>.Instance.StartCoroutine(SceneRouter.ToFeaturedGacha());
		var gacha = TopView<GachaSceneController>();
		Assert.True(((GachaSceneModel)gacha.StackItem.Model).Gacha.Featured);
		Assert.Equal(2, BridaFen.MVP.MVPStack.Instance.Depth);
	}
	[Fact]
	public void TutorialGachaWithASquadTooSmallForItsPresetsReportsAnOutOfDateAccountAndCanBeSpunAgain()
	{
		LogInToHome();
		ClearTheFirstStage();
		// The squads emptied, while the presets need three commanders.
		EmptyTheSquads();
		SceneRouter.RedirectToScene(new RedirectParams(Const.RedirectType.Scene, "TutorialGachaScene"));
		var lottery = TopView<TutorialGachaSceneController>();

		lottery.OnSpinGacha();
		var error = TopView<BridaFen.SceneTransitionManager.StandardPopupController>();
		Assert.Equal("ERROR", ((StandardPopupDataModel)error.StackItem.Model).title);
		error.OnRightButton();
		Engine.Run(200, () => BridaFen.MVP.MVPStack.Instance.Peek().Model is TutorialGachaSceneModel, 2);

		lottery.OnSpinGacha();
		Assert.IsType<StandardPopupDataModel>(TopView<BridaFen.SceneTransitionManager.StandardPopupController>().StackItem.Model);
		Assert.Equal(BridaFen.MVP.SceneName.TutorialGachaScene, BridaFen.MVP.MVPStack.Instance.CurrentScene);
	}
}
