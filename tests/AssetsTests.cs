using System;
using System.IO;
using System.Linq;
using System.Text;
using BridaFen.ABLib;
using BridaFen.ABLib.Internal;
using BridaFen.Common;
using BridaFen.MVP;
using ICSharpCode.SharpZipLib.GZip;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class AssetsTests : GameServerTest
{
	static T TopView<T>() where T : View
	{
		var stack = MVPStack.Instance;
		Engine.Run(2000, () => UnityEngine.Object.FindObjectsOfType<T>().Any(v => v.StackItem == stack.Peek()), 2);
		return UnityEngine.Object.FindObjectsOfType<T>().Single(v => v.StackItem == stack.Peek());
	}

	JObject PlayerGamer()
	{
		return (JObject)server.Player(SELLEVAN.LCDSDK.CurrentUser.userId.ToString())["gamer"];
	}

	[Fact]
	public void AfterLoginAPrefabLoadsFromTheServersAssetBundlesAsAScreenAsksForIt()
	{
		LogInToHome();
		Assert.True(AssetBundleManager.Instance.Initialized);

		// A pvp event's menu cell, asked for as PvpMenuSceneController.AddCell asks.
		GameObject cell = null;
		string error = null;
		AssetBundleManager.Instance.InstantiateAsset<GameObject>(AssetPath.GetPvpMenuAssetPath("tournament"), g => cell = g, e => error = e);
		Engine.Run(2000, () => cell != null || error != null, 2);

		Assert.Null(error);
		Assert.Equal("cell_ab(Clone)", cell.name);
	}

	[Fact]
	public void TheNextDaysLoginShowsTheLoginBonusPopupOnceWithTheDaysReward()
	{
		LogInToHome();
		long today = DateTimeOffset.UtcNow.ToUnixTimeSeconds() / 86400;
		PlayerGamer()["dailyBonuses"] = new JObject { ["1"] = new JObject { ["campaignId"] = 1, ["day"] = 1, ["claimedDay"] = today - 1 } };

		Program.Start("SplashScene");
		var popup = TopView<LoginBonusPopupSceneController>();

		var model = (LoginBonusPopupModel)popup.StackItem.Model;
		Assert.Equal("Daily Login", model.CampaignTitle);
		Assert.Equal(2, SuperNovaModelManager.Instance.Get<Gamer>().DailyBonuses["1"].Day);
		Assert.Equal(2, (int)PlayerGamer()["dailyBonuses"]["1"]["day"]);

		// A second login the same day claims nothing: home without the popup.
		LogInToHome();
		Engine.Run(20, null, 2);
		Assert.Empty(UnityEngine.Object.FindObjectsOfType<LoginBonusPopupSceneController>());
	}
}
