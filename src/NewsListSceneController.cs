using System.Collections.Generic;
using BridaFen.Common;
using BridaFen.MVP;
using BridaFen.Supernova.Client;
using ThriftMasterData;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The news list (SceneRouter.ToNews): the master data's live news, each marked while unread. An
/// item opens as the news scene of its prefab (NewsSceneController), marked read through
/// /news/markread, or as its own bundle scene the way redirects open it (SceneRouter.ToNewsScene).
/// </summary>
public class NewsListSceneController : SceneController<NewsListSceneModel>
{
    [SerializeField]
    private VerticalLayoutGroup _layoutGroup;

    [SerializeField]
    private GameObject _newsCellPrefab;

    private readonly List<NewsListCell> _cells = new List<NewsListCell>();

    protected override void SceneController_OnModelChanged()
    {
        Reload();
    }

    private void Reload()
    {
        foreach (var cell in _cells)
        {
            Destroy(cell.gameObject);
        }
        _cells.Clear();

        Gamer gamer = SuperNovaModelManager.Instance.Get<Gamer>();
        foreach (News news in News.GetActiveNewsList(false))
        {
            var obj = (GameObject)Instantiate(_newsCellPrefab);
            obj.transform.SetParent(_layoutGroup.transform, false);
            var cell = obj.GetComponent<NewsListCell>();
            cell.Init(news, gamer.IsNewsRead(news.Id), OnNewsClick);
            _cells.Add(cell);
        }
    }

    private void OnNewsClick(News news)
    {
        if (!string.IsNullOrEmpty(news.ScenePath))
        {
            SceneRouter.RedirectToScene(new RedirectParams(Const.RedirectType.Scene, SceneName.NewsScene.ToString(), newsId: news.Id));
            return;
        }
        if (!SuperNovaModelManager.Instance.Get<Gamer>().IsNewsRead(news.Id))
        {
            BBRequest.Instance.Post<SupernovaResponseData<SyncResponse>>("/news/markread", new NewsReadRequest(news.Id));
        }
        MVPStack.Instance.Push(new Scene(SceneName.NewsScene, new NewsContentModel(news.PrefabFilepath)));
    }
}
