using System.Linq;
using BridaFen.Common;
using BridaFen.MVP;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GiftTests : GameServerTest
{
	/// <summary>The gift inbox as SceneRouter.ToGift opens it, once its cells are listed.</summary>
	GiftCell[] OpenGiftInbox(int cells)
	{
		SceneRouter.ToGift();
		TopView<GiftSceneController>();
		Engine.Run(500, () => Object.FindObjectsOfType<GiftCell>().Length == cells, 2);
		return Object.FindObjectsOfType<GiftCell>().OrderBy(c => c.Gift.giftId).ToArray();
	}

	[Fact]
	public void TheInboxShowsEachGiftAndItsClaimsGiveThemToTheGamer()
	{
		LogInToHome();
		var cells = OpenGiftInbox(12);
		int potions = SuperNovaModelManager.Instance.Get<Gamer>().ItemBalance(1);
		Assert.Equal(new[] { "Potion x3", "Potion x2" }, cells.Take(2).Select(c => Field<Text>(c, "titleLabel").text));
		// The soul (rarity 1) and the blade (rarity 2) show their rarity's background.
		Assert.Contains(cells[3].GetComponentsInChildren<Transform>(true), t => t.name == "rarity_bg1(Clone)");
		Assert.Contains(cells[4].GetComponentsInChildren<Transform>(true), t => t.name == "rarity_bg2(Clone)");
		// Their thumbnails come from the CDN: the soul's base commander's face, the blade's prefab.
		Engine.Run(100, () => cells[4].GetComponentsInChildren<Transform>(true).Any(t => t.name == "2_ab(Clone)") && cells[3].GetComponentsInChildren<Transform>(true).Any(t => t.name == "face_ab(Clone)"), 2);
		Assert.Contains(cells[3].GetComponentsInChildren<Transform>(true), t => t.name == "face_ab(Clone)");
		Assert.Contains(cells[4].GetComponentsInChildren<Transform>(true), t => t.name == "2_ab(Clone)");

		// The soul cell's claim button claims it alone.
		cells[3].OnClaimClick();
		Engine.Run(500, () => Object.FindObjectsOfType<GiftCell>().Length == 11, 2);
		Assert.Equal(new[] { 7, 7, 7, 7, 7 }, SuperNovaModelManager.Instance.Get<Gamer>().Souls.Values.Select(soul => soul.Id));
		Assert.DoesNotContain(Object.FindObjectsOfType<GiftCell>(), c => c.Gift.productType == Const.ProductType.Soul);

		// Claim All takes the rest.
		Object.FindObjectOfType<GiftSceneController>().OnClaimAll();
		Engine.Run(2000, () => Object.FindObjectsOfType<GiftCell>().Length == 0, 2);
		Assert.Empty(Object.FindObjectsOfType<GiftCell>());
		var gamer = SuperNovaModelManager.Instance.Get<Gamer>();
		Assert.Equal(potions + 5, gamer.Items["1"].Quantity);
		Assert.Equal(101, gamer.Characters["101"].CharacterId);
		// The blade and the armory's ten swords; the iron, the three permanence items and the SP boost.
		Assert.Equal(new[] { 2, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 }, gamer.Gear.Values.Select(g => g.Id).OrderByDescending(id => id).ToArray());
		Assert.Equal((4, 1, 1, 1, 1), (gamer.ItemBalance(301), gamer.ItemBalance(9), gamer.ItemBalance(10), gamer.ItemBalance(11), gamer.ItemBalance(12)));
		Assert.Equal(1, gamer.ItemBalance(5));
	}

	[Fact]
	public void AGiftThatDoesNotFitTheRosterStaysInTheInbox()
	{
		LogInToHome();
		// The roster's five slots filled by play: the squad's three, commander 3 persuaded in
		// region 1, and the new commander of a premium pact paid by the region's reward.
		CampaignServerTests.ClearRegion1();
		SceneRouter.ToGachaScene(1);
		var gacha = TopView<GachaSceneController>();
		gacha.OnItemSelected(((GachaSceneModel)gacha.StackItem.Model).Gacha.GachaOffers.First(o => o.Id == 11));
		Engine.Run(3000, Settled(() => SuperNovaModelManager.Instance.Get<Gamer>().Characters.Count == 5), 2);
		// The draw's cut-in ends at a tap; Next leaves the results (the rating prompt asked later).
		TopView<EventCutinPopupController>();
		var result = Object.FindObjectOfType<GachaResultSceneController>();
		Engine.Run(2000, () =>
		{
			foreach (var shown in Object.FindObjectsOfType<EventCutinPopupController>())
				shown.OnNext();
			return !result.overlay.activeSelf;
		}, 2);
		result.OnNextClick();
		TopView<RateAppPopupController>().OnAskLaterClicked();
		TopView<GachaSceneController>();
		OpenGiftInbox(12);
		Object.FindObjectOfType<GiftSceneController>().OnClaimAll();
		Engine.Run(2000, () => Object.FindObjectsOfType<GiftCell>().Length == 1, 2);

		Assert.Equal(3, Assert.Single(Object.FindObjectsOfType<GiftCell>()).Gift.giftId);
		Assert.False(SuperNovaModelManager.Instance.Get<Gamer>().Characters.ContainsKey("101"));
	}

	static T Field<T>(object o, string name)
	{
		return (T)o.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(o);
	}

	/// <summary>
	/// The day's login bonus as the start shows it: the gamer claimed day 1 of the shipped campaign 1
	/// (days 1, 2 and 5; 2 and 5 featured) at their first login yesterday, so this login claims day 2.
	/// </summary>
	[Fact]
	public void TheLoginBonusPopupFromTheStartShowsTheCalendarAndClosesAtNext()
	{
		LogInToHome();
		server.MoveClock(System.TimeSpan.FromDays(1));
		Program.Start("SplashScene");
		var popup = TopView<LoginBonusPopupSceneController>();

		var featured = Field<FeaturedLoginBonusController>(popup, "featuredBonusController");
		var text = Field<LoginBonusTextController>(featured, "textController");
		var cells = Object.FindObjectsOfType<LoginRewardCell>().ToDictionary(c => Field<Text>(c, "dayLabel").text);
		Assert.Equal(new[] { "1", "2", "5" }, cells.Keys.OrderBy(k => k));
		// Days up to today show as claimed; today is the next featured day, received.
		Assert.True(Field<CanvasGroup>(cells["2"], "claimedObjectGroup").gameObject.activeSelf);
		Assert.False(Field<CanvasGroup>(cells["5"], "claimedObjectGroup").gameObject.activeSelf);
		Assert.Equal(BBLocalization.Get("ui_login_bonus_grats"), Field<Text>(text, "_daysText").text);
		Assert.False(Field<GameObject>(text, "_completeObj").activeSelf);

		// Only featured days from today on can be previewed; day 5 is 3 days away.
		Assert.False(Field<BBButton>(cells["1"], "button").interactable);
		cells["5"].OnClick();
		Assert.Equal(string.Format(BBLocalization.Get("ui_login_bonus_days"), 3, "s"), Field<Text>(text, "_daysText").text);
		Assert.Equal("x1.5K", Field<Text>(Field<LoginBonusItemController>(featured, "itemController"), "itemQuantity").text);

		popup.OnNextClicked();
		Engine.Run(200, () => Object.FindObjectOfType<LoginBonusPopupSceneController>() == null && !MVPStack.Instance.IsLoading, 2);
		Assert.Null(Object.FindObjectOfType<LoginBonusPopupSceneController>());
		Assert.Equal(SceneName.HomeScene, MVPStack.Instance.CurrentScene);
	}
}
