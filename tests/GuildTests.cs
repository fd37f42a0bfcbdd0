using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using BridaFen.Common;
using GuildConst;
using UnityEngine;
using Xunit;

public class GuildTests : GameServerTest
{
	[Fact]
	public void JoiningAFullGuildFromTheListShowsTheGuildFullMessage()
	{
		LogInToHome();
		// guild.json's Full House holds the most members a guild may.
		GuildHomeTests.JoinFromTheList("Full House");

		var error = TopView<BridaFen.SceneTransitionManager.StandardPopupController>();
		Assert.Equal(BBLocalization.Get("error_guild_full"), ((StandardPopupDataModel)error.StackItem.Model).message);
		Assert.Equal(Const.GamerGuildState.NoGuild, SuperNovaModelManager.Instance.Get<GamerGuild>().State);

		// OK reloads the guild's details; once they are in, the header's back button opens the guild
		// list again, where another guild is searched and joined.
		error.OnRightButton();
		Engine.Run(2000, () => !Singleton<BBRequest>.Instance.IsRequesting(), 2);
		UnityEngine.Object.FindObjectOfType<BackButton>().OnClick();
		GuildHomeTests.JoinFromTheList("Iron Wolves", UnityEngine.Object.FindObjectOfType<GuildSelectionController>());
		Assert.Equal(Const.GamerGuildState.HasGuild, SuperNovaModelManager.Instance.Get<GamerGuild>().State);
		Assert.Equal(1, SuperNovaModelManager.Instance.Get<GamerGuild>().GuildId);
	}

	[Fact]
	public void GuildErrorCodesGiveTheirMessagesAndUnknownCodesTheNumber()
	{
		BBLocalization.Set("error_guild_already_exists", "Name taken.");
		BBLocalization.Set("error_gamer_already_in_guild", "Already in a guild.");

		Assert.Equal("Name taken.", Guild.ErrorCodeToString((int)ApplicationError.ERROR_GUILD_ALREADY_EXISTS));
		Assert.Equal("Already in a guild.", Guild.ErrorCodeToString((int)ApplicationError.ERROR_GAMER_ALREADY_IN_GUILD));
		Assert.Equal("4009999", Guild.ErrorCodeToString(4009999));
	}

	[Fact]
	public void CreatingThroughTheEditSceneMakesTheGamersGuildAndGoesToItsHome()
	{
		LogInToHome();
		GuildHomeTests.CreateGuild("  Night \"Owls\" ");

		var gamerGuild = SuperNovaModelManager.Instance.Get<GamerGuild>();
		Assert.Equal(Const.GamerGuildState.HasGuild, gamerGuild.State);
		Assert.Equal(Const.GuildRank.Owner, gamerGuild.GuildRank);
		var guild = SuperNovaModelManager.Instance.Get<Guild>();
		Assert.Equal("Night \"Owls\"", guild.DisplayName);
		// The first of the master data's icons is the one picked at first.
		Assert.Equal((int)Data("master.json")["GuildIcon"][0]["Id"], guild.Icon);
		Assert.False(guild.Locked);
		var stack = Singleton<BridaFen.MVP.MVPStack>.Instance;
		Assert.Equal(BridaFen.MVP.SceneName.GuildHomeScene, stack.CurrentScene);
		Assert.Equal(1, stack.Depth);
	}

	[Fact]
	public void TheGuildBankScreenBuysTheTappedStockForGold()
	{
		MakeGuild();
		long gold = SuperNovaModelManager.Instance.Get<Gamer>().Gold;
		int potions = SuperNovaModelManager.Instance.Get<Gamer>().ItemBalance(1);
		var bank = OpenBank();
		TapAndConfirm(bank, 1);
		// The reply patches the store on the request's thread: the frames run until the gold is in too.
		Engine.Run(2000, Settled(() => SuperNovaModelManager.Instance.Get<Gamer>().ItemBalance(1) == potions + 1 && SuperNovaModelManager.Instance.Get<Gamer>().Gold == gold - 50), 2);

		Assert.Equal(potions + 1, SuperNovaModelManager.Instance.Get<Gamer>().Items["1"].Quantity);
		Assert.Equal(gold - 50, SuperNovaModelManager.Instance.Get<Gamer>().Gold);
		Assert.Equal(int.Parse(ThriftMasterData.KeyValue.GetValue("guild_bank_buy_limit")) - 1, SuperNovaModelManager.Instance.Get<GamerGuild>().PurchaseLimit);
		// The bank lists its stock again, one fewer.
		var stock = ((GuildBankModel)bank.StackItem.Model).ItemList;
		int left = (int)Data("guild.json")["bank"][0]["quantity"] - 1;
		Engine.Run(2000, () => stock.Exists(item => item.ProductId == 1 && item.QuantityAvailable == left), 2);
		Assert.Contains(stock, item => item.ProductId == 1 && item.QuantityAvailable == left);
	}

	[Fact]
	public void AnItemBoughtFromTheBankAndDonatedGoesBackIntoItsStock()
	{
		MakeGuild();
		var bank = OpenBank();
		var stock = ((GuildBankModel)bank.StackItem.Model).ItemList;
		// The guild's one item 5 (guild.json's stock).
		TapAndConfirm(bank, 5);
		Engine.Run(2000, Settled(() => SuperNovaModelManager.Instance.Get<Gamer>().ItemBalance(5) == 1 && !stock.Exists(item => item.ProductId == 5)), 2);
		bank.DonateTabClick();
		TapAndConfirm(bank, 5);
		Engine.Run(2000, Settled(() => SuperNovaModelManager.Instance.Get<Gamer>().ItemBalance(5) == 0 && !stock.Exists(item => item.ProductId == 5)), 2);

		Assert.Equal(0, SuperNovaModelManager.Instance.Get<Gamer>().ItemBalance(5));
		// Item 5 is traded (master GuildBankTrade): it is in the guild's stock again, listed on the buy tab.
		bank.BuyTabClick();
		Engine.Run(2000, () => stock.Exists(item => item.ProductId == 5), 2);
		Assert.Equal(1, stock.Find(item => item.ProductId == 5).QuantityAvailable);
	}

	/// <summary>The bank as the guild home's bank button opens it, on its buy tab.</summary>
	static GuildBankSceneController OpenBank()
	{
		UnityEngine.Object.FindObjectOfType<GuildHomeController>().BankClick();
		var bank = TopView<GuildBankSceneController>();
		// The stock is listed before a tab is tapped, as the player sees it.
		Engine.Run(2000, () => ((GuildBankModel)bank.StackItem.Model).ItemList.Count > 0, 2);
		return bank;
	}

	/// <summary>The listed cell of the item on the bank's tab, once it is there.</summary>
	static GuildBankItemCell Cell(GuildBankSceneController bank, int itemId)
	{
		System.Func<GuildBankItemCell> cell = () => System.Linq.Enumerable.FirstOrDefault(UnityEngine.Object.FindObjectsOfType<GuildBankItemCell>(), c => c.Item?.ProductId == itemId && c.State == ((GuildBankModel)bank.StackItem.Model).State);
		Engine.Run(5000, () => cell() != null, 2);
		return cell();
	}

	/// <summary>The cell of the item on the tab tapped, then the buy or donate button and OK on its confirmation.</summary>
	static void TapAndConfirm(GuildBankSceneController bank, int itemId)
	{
		Cell(bank, itemId).GetComponent<SelectItem>().IsSelected = true;
		bank.BuyDonateClick();
		TopView<BridaFen.SceneTransitionManager.StandardPopupController>().OnRightButton();
	}

	[Fact]
	public void TheOwnerPromotesAndThenKicksAMemberFromTheirVisit()
	{
		var guild = MakeGuild();
		AsPlayer("member1", "/guild/join", "{\"id\":\"" + guild.Id + "\"}");
		var visit = VisitMember(Const.GuildRank.Member);
		Assert.Equal((long)server.Player("member1")["gamer"]["id"], ((VisitSceneModel)visit.StackItem.Model).Profile.Id);

		// The rank dropdown offers the ranks the owner may give (master GuildPrivilege).
		visit.GetComponentsInChildren<DropDownCell>(true).First(c => c.Content == "Leader").OnClick();
		Engine.Run(2000, () => (int)server.Player("member1")["gamerGuild"]["guildRank"] == (int)Const.GuildRank.Leader, 2);
		Assert.Equal((int)Const.GuildRank.Leader, (int)server.Player("member1")["gamerGuild"]["guildRank"]);

		visit.Kick();
		TopView<BridaFen.SceneTransitionManager.StandardPopupController>().OnRightButton();
		var kick = GuildHomeTests.Child(visit, "_guildKickButton");
		Engine.Run(2000, () => !kick.activeSelf, 2);
		Assert.False(kick.activeSelf);
		Assert.Equal((int)Const.GamerGuildState.NoGuild, (int)server.Player("member1")["gamerGuild"]["state"]);
	}

	[Fact]
	public void AMemberVisitingTheOwnerMayNeitherChangeTheirRankNorKickThem()
	{
		LogInToHome();
		// The shipped open guild, whose owner 9001 has not played on this server.
		GuildHomeTests.JoinFromTheList("Iron Wolves");

		var visit = VisitMember(Const.GuildRank.Owner);
		Assert.Equal(9001, ((VisitSceneModel)visit.StackItem.Model).Profile.Id);
		// Both are of guild 1: the rank dropdown is given the owner's rank, its one option, so it hides.
		Assert.Equal(new[] { "Owner" }, visit.GetComponentsInChildren<DropDownCell>(true).Select(c => c.Content));
		Assert.False(GuildHomeTests.Child(visit, "_guildDropdown").activeSelf);
		Assert.False(GuildHomeTests.Child(visit, "_guildKickButton").activeSelf);
	}

	[Fact]
	public void VisitingAGamerTheServerDoesNotKnowOpensNothingAndNoRestartPopup()
	{
		LogInToHome();
		var stack = Singleton<BridaFen.MVP.MVPStack>.Instance;
		SceneRouter.ToVisitScene(424242, null, false, Const.DeckType.Normal);
		Engine.Run(300, null, 2);

		Assert.Equal(BridaFen.MVP.SceneName.HomeScene, stack.CurrentScene);
		Assert.Equal(1, stack.Depth);
	}

	[Fact]
	public void AcceptingAJoinRequestOnTheGuildHomeMakesTheRequesterAMember()
	{
		var home = RequestsOfALockedGuild();
		Cell<GuildRequestCell>().Accept();
		Engine.Run(2000, () => GuildHomeTests.Label(home, "_memberCount") == "2/50", 2);

		Assert.Equal("2/50", GuildHomeTests.Label(home, "_memberCount"));
		Assert.Equal((int)Const.GamerGuildState.HasGuild, (int)server.Player("member1")["gamerGuild"]["state"]);
	}

	[Fact]
	public void ARequestTakenBackMeanwhileFailsAndTheHomeReloadsWithoutIt()
	{
		var home = RequestsOfALockedGuild();
		// The requester joins another guild before the request is accepted.
		AsPlayer("member1", "/guild/join", "{\"id\":\"1\"}");
		Cell<GuildRequestCell>().Accept();

		var error = TopView<BridaFen.SceneTransitionManager.StandardPopupController>();
		Assert.Equal(BBLocalization.Get("error_guild_action_not_allowed"), ((StandardPopupDataModel)error.StackItem.Model).message);
		error.OnRightButton();
		Engine.Run(2000, () => GuildHomeTests.Label(home, "_requestCount") == "0", 2);
		Assert.Equal("0", GuildHomeTests.Label(home, "_requestCount"));
	}

	/// <summary>The player's locked guild with member1's request, on the guild home's request tab.</summary>
	GuildHomeController RequestsOfALockedGuild()
	{
		LogInToHome();
		GuildHomeTests.CreateGuild("Gatekeepers", true);
		AsPlayer("member1", "/guild/request", "{\"id\":\"" + SuperNovaModelManager.Instance.Get<Guild>().Id + "\"}");
		var home = GuildHomeTests.OpenGuildHome(() => UnityEngine.Object.FindObjectOfType<GuildHomeController>() != null
			&& GuildHomeTests.Label(UnityEngine.Object.FindObjectOfType<GuildHomeController>(), "_requestCount") == "1");
		home.RequestClick();
		return home;
	}

	/// <summary>The guild home's info tab, the row of the member of the rank tapped: their visit.</summary>
	static VisitSceneController VisitMember(Const.GuildRank rank)
	{
		GuildHomeTests.OpenGuildHome().InfoClick();
		Cell<GuildMemberCell>(c => GuildHomeTests.Label(c, "_rank") == rank.ToString()).Click();
		return TopView<VisitSceneController>();
	}

	/// <summary>The first shown cell of the kind (that matches), once there is one.</summary>
	static T Cell<T>(Func<T, bool> match = null) where T : Component
	{
		Func<T> cell = () => UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(c => match == null || match(c));
		Engine.Run(2000, () => cell() != null, 2);
		return cell();
	}

	Guild MakeGuild()
	{
		LogInToHome();
		GuildHomeTests.CreateGuild("Bankers");
		return SuperNovaModelManager.Instance.Get<Guild>();
	}

	/// <summary>A request as another player of the same server (their own SDK token).</summary>
	Newtonsoft.Json.Linq.JObject AsPlayer(string user, string path, string body)
	{
		using (var http = new HttpClient())
		{
			var request = new HttpRequestMessage(HttpMethod.Post, "http://localhost:" + server.Port + path + "?clientVersion=" + AppConfig.clientVersion + "&masterVersion=" + server.MasterDataVersion);
			request.Headers.Add("sellevan-token", "lcd-local." + user + ".t");
			request.Content = new StringContent(body, Encoding.UTF8, "application/json");
			return Newtonsoft.Json.Linq.JObject.Parse(http.Send(request).Content.ReadAsStringAsync().Result);
		}
	}
}
