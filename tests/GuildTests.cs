using System;
using System.Net.Http;
using System.Text;
using BridaFen.Common;
using GuildConst;
using UnityEngine;
using Xunit;

public class GuildTests : GameServerTest
{
	[Fact]
	public void JoiningAFullGuildFailsWithTheGuildFullMessage()
	{
		LogInToHome();
		// Other players make a guild and fill it.
		long id = (long)AsPlayer("owner", "/guild/create", "{\"name\":\"Packed\",\"description\":\"\",\"iconId\":1,\"locked\":false}")["result"]["guild"]["id"];
		int max = (int)Data("guild.json")["maxMembers"];
		for (int i = 1; i < max; i++)
		{
			Assert.True((bool)AsPlayer("member" + i, "/guild/join", "{\"id\":\"" + id + "\"}")["success"]);
		}
		BBLocalization.Set("error_guild_full", "This guild is full.");

		int error = 0;
		var model = new GuildHomeModel();
		model.Join(id, () => throw new Exception("joined"), (code, reason) => error = code);
		Engine.Run(2000, () => error != 0, 2);

		Assert.Equal((int)ApplicationError.ERROR_GUILD_FULL, error);
		Assert.Equal("This guild is full.", Guild.ErrorCodeToString(error));
		Assert.Null(model.GamerGuild);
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
		var bank = OpenBank();
		TapAndConfirm(bank, 1);
		// The reply patches the store on the request's thread: the frames run until the gold is in too.
		Engine.Run(2000, () => SuperNovaModelManager.Instance.Get<Gamer>().ItemBalance(1) == 1 && SuperNovaModelManager.Instance.Get<Gamer>().Gold == gold - 50, 2);

		Assert.Equal(1, SuperNovaModelManager.Instance.Get<Gamer>().Items["1"].Quantity);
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
		Engine.Run(2000, () => SuperNovaModelManager.Instance.Get<Gamer>().ItemBalance(5) == 1, 2);
		bank.DonateTabClick();
		TapAndConfirm(bank, 5);
		Engine.Run(2000, () => SuperNovaModelManager.Instance.Get<Gamer>().ItemBalance(5) == 0 && !stock.Exists(item => item.ProductId == 5), 2);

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
		return TopView<GuildBankSceneController>();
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
	public void TheOwnerKicksAMemberOutOfTheGuild()
	{
		var guild = MakeGuild();
		// Every player of the stand-in starts as data/login.json's gamer: the member gets an id of its own.
		server.Player("member1")["gamer"]["id"] = 2002;
		var joined = AsPlayer("member1", "/guild/join", "{\"id\":\"" + guild.Id + "\"}");
		long memberId = (long)joined["result"]["guildData"]["gamerGuild"]["id"];

		// As VisitSceneController.Kick asks for the visited member.
		bool kicked = false;
		int error = 0;
		new VisitSceneModel(null).Kick(memberId, () => kicked = true, code => error = code);
		Engine.Run(2000, () => kicked || error != 0, 2);
		Assert.Equal(0, error);

		Assert.True(kicked);
		// The member is in no guild any more: leaving fails.
		Assert.Equal((int)ApplicationError.ERROR_GAMER_NOT_IN_GUILD, (int)AsPlayer("member1", "/guild/leave", "{}")["errorCode"]);
	}

	[Fact]
	public void AMemberCannotRaiseTheRankOfTheOwner()
	{
		LogInToHome();
		server.Player("owner")["gamer"]["id"] = 2001;
		var created = AsPlayer("owner", "/guild/create", "{\"name\":\"Ranks\",\"description\":\"\",\"iconId\":1,\"locked\":false}");
		long guildId = (long)created["result"]["guild"]["id"];
		long ownerId = (long)created["result"]["guildData"]["gamerGuild"]["id"];
		bool joined = false;
		new GuildHomeModel().Join(guildId, () => joined = true, (code, reason) => throw new Exception(reason));
		Engine.Run(2000, () => joined, 2);

		int error = 0;
		new VisitSceneModel(null).ChangeRank(ownerId, (int)Const.GuildRank.Leader, rank => throw new Exception("changed"), code => error = code);
		Engine.Run(2000, () => error != 0, 2);

		Assert.Equal((int)ApplicationError.ERROR_ILLEGAL_GUILD_OPERATION, error);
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
	public void VisitingAGuildMemberOpensTheVisitSceneWithTheirProfile()
	{
		var guild = MakeGuild();
		server.Player("member1")["gamer"]["id"] = 2002;
		server.Player("member1")["gamer"]["nickname"] = "Scout";
		AsPlayer("member1", "/guild/join", "{\"id\":\"" + guild.Id + "\"}");

		// As PvpResultsPopupController opens a visit, with the deck type to show.
		SceneRouter.ToVisitScene(2002, null, false, Const.DeckType.Normal);
		var stack = Singleton<BridaFen.MVP.MVPStack>.Instance;
		Engine.Run(2000, () => stack.CurrentScene == BridaFen.MVP.SceneName.VisitScene, 2);

		var model = (VisitSceneModel)stack.Peek().Model;
		Assert.Equal("Scout", model.Profile.Nickname);
		Assert.Empty(model.MainDecks);
	}

	[Fact]
	public void AcceptingAJoinRequestMakesTheRequesterAMember()
	{
		var guild = MakeGuild();
		server.Player("member1")["gamer"]["id"] = 2002;
		AsPlayer("member1", "/guild/request", "{\"id\":\"" + guild.Id + "\"}");

		// As the guild home's request list accepts a request.
		long accepted = 0;
		new GuildHomeModel().Process(2002, true, (id, accept) => accepted = id, (code, reason) => throw new Exception(reason));
		Engine.Run(2000, () => accepted != 0, 2);

		Assert.Equal(2002, accepted);
		// The requester is in the guild now: leaving succeeds.
		Assert.True((bool)AsPlayer("member1", "/guild/leave", "{}")["success"]);
	}

	[Fact]
	public void ProcessingAGamerWhoNeverAskedFails()
	{
		MakeGuild();
		server.Player("member1")["gamer"]["id"] = 2002;
		// member1 is known to the server (a guild request of theirs, which fails: they are in none).
		AsPlayer("member1", "/guild/leave", "{}");

		int error = 0;
		new GuildHomeModel().Process(2002, true, (id, accept) => throw new Exception("processed"), (code, reason) => error = code);
		Engine.Run(2000, () => error != 0, 2);

		Assert.Equal((int)ApplicationError.ERROR_ILLEGAL_GUILD_OPERATION, error);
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
