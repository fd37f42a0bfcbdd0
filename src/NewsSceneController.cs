/*
 * Whenever the model changes, loads the news prefab named by the model's PrefabPath and attaches
 * it under a vertical layout. The coroutine first preloads the prefab's asset bundle, then
 * instantiates and reparents the prefab.
 */
using System.Collections;
using BridaFen.MVP;
using UnityEngine;
using UnityEngine.UI;

public class NewsSceneController : SceneController<NewsContentModel>
{
    [SerializeField]
    private VerticalLayoutGroup layout;

    protected override void SceneController_OnModelChanged()
    {
        StartCoroutine(LoadNews());
    }

    private IEnumerator LoadNews()
    {
        var prefabPath = string.Format("Assets/AssetBundles/News/UGui/{0}/news_ab.prefab", model.PrefabPath);
        yield return StartCoroutine(AssetBundleManager.Instance.PreloadAssets(new[] { prefabPath }));

        AssetBundleManager.Instance.InstantiateAsset<GameObject>(prefabPath, news =>
        {
            if (news != null)
            {
                news.transform.SetParent(layout.transform);
                // SetParent keeps world scale by adjusting local scale, so resetting it makes the
                // item take the layout's own scale.
                news.transform.localScale = Vector3.one;
            }
        });
    }
}
