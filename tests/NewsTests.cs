using System.Linq;
using BridaFen.Common;
using BridaFen.MVP;
using UnityEngine;
using Xunit;

/// <summary>The news list from its route: the master data's news, each opened and marked read.</summary>
public class NewsTests : GameServerTest
{
	[Fact]
	public void NewsListOpensItsItemsAndMarksThemRead()
	{
		var stack = OpenTheNewsList();
		var cells = Object.FindObjectsOfType<NewsListCell>().OrderBy(c => c.News.Id).ToArray();
		Assert.Equal(new[] { 7, 8 }, cells.Select(c => c.News.Id));
		Assert.All(cells, c => Assert.False(c.IsRead));

		// The prefab news opens in the news scene, its page under the scene's layout.
		cells[1].GetComponentInChildren<BBButton>(true).onClick.Invoke();
		var news = TopView<NewsSceneController>();
		Engine.Run(500, () => news.GetComponentsInChildren<Transform>(true).Any(t => t.name == "news_ab(Clone)"), 2);
		Assert.Contains(news.GetComponentsInChildren<Transform>(true), t => t.name == "news_ab(Clone)");
		Engine.Run(500, Settled(() => SuperNovaModelManager.Instance.Get<Gamer>().IsNewsRead(8)), 2);
		Assert.Contains(8, server.Player(SELLEVAN.LCDSDK.GetAccessToken().Substring("lcd-local.".Length).Split('.')[0])["gamer"]["readNews"].Select(t => (int)t));

		stack.Pop();
		Engine.Run(500, () => Object.FindObjectsOfType<NewsListCell>().Length == 2 && !stack.IsLoading, 2);
		cells = Object.FindObjectsOfType<NewsListCell>().OrderBy(c => c.News.Id).ToArray();
		Assert.Equal(new[] { false, true }, cells.Select(c => c.IsRead));

		// The scene news opens as its own bundle scene.
		cells[0].GetComponentInChildren<BBButton>(true).onClick.Invoke();
		Engine.Run(2000, Settled(() => SuperNovaModelManager.Instance.Get<Gamer>().IsNewsRead(7)), 2);
		Assert.Equal("news_7", Engine.LoadedScenes.Last());
		Assert.NotNull(Object.FindObjectOfType<NewsAssetBundleSceneController>());
		Assert.True(SuperNovaModelManager.Instance.Get<Gamer>().IsNewsRead(7));
	}

	[Fact]
	public void ASceneNewsWhoseBundleFailsToLoadEndsItsLoadingUnread()
	{
		var stack = OpenTheNewsList();
		var cell = Object.FindObjectsOfType<NewsListCell>().Single(c => c.News.Id == 7);

		// The server goes away before the scene news' bundle downloads.
		server.Dispose();
		cell.GetComponentInChildren<BBButton>(true).onClick.Invoke();
		Engine.Run(5000, () => !stack.IsLoading, 2);
		Assert.False(stack.IsLoading);
		Assert.False(SuperNovaModelManager.Instance.Get<Gamer>().IsNewsRead(7));

		// Back from it, the list shows again.
		stack.Pop();
		Engine.Run(500, () => Object.FindObjectsOfType<NewsListCell>().Length == 2 && !stack.IsLoading, 2);
		Assert.Equal(2, Object.FindObjectsOfType<NewsListCell>().Length);
	}

	/// <summary>Logs in past the tutorial and opens the news list from its route, its two live items shown.</summary>
	MVPStack OpenTheNewsList()
	{
		LogInToHome();
		PlayThroughTheTutorial();
		var stack = Singleton<MVPStack>.Instance;
		SceneRouter.ToNews();
		Engine.Run(500, () => Object.FindObjectsOfType<NewsListCell>().Length == 2 && !stack.IsLoading, 2);
		return stack;
	}
}
