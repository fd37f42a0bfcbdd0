/*
 * Sets up the shared managers that a standalone master-data download needs and switches the game
 * server environment. Awake adds a localization initializer and creates the asset bundle, embedded
 * asset, loading popup, input blocker and work queue singletons, so it has to run before
 * DownloadNewDm. DownloadNewDm stores the server and completion callback, then starts DownloadDm.
 * DownloadDm shows the loading popup and records the server as both the current and the saved
 * selection.
 */
using UnityEngine;
using System.Collections;
using ThriftMasterData;
using BridaFen.Common;
using BridaFen.MVP;

public class StandAloneDMDownloader : MonoBehaviour
{
    const string baseUrl = "http://files.example/files/bb2/ab_{0}";

    int dmVersion;
    int assetVersion;
    AppConfig.ServerEnvironment server;
    System.Action<MasterData> onCompleteCb;
    BBLocalizationInitializer bbLocalizationInitializer;

    private void Awake()
    {
        bbLocalizationInitializer = gameObject.AddComponent<BBLocalizationInitializer>();

        SuperNovaModelManager.SetModelHandler(new BB2SupernovaModelHandler());
        AssetBundleManager.CreateInstance();
        EmbeddedAssetManager.CreateInstance();
        LoadingPopupManager.CreateInstance();
        InputBlocker.CreateInstance();
        WorkQueue.CreateInstance();
    }

    public void DownloadNewDm(AppConfig.ServerEnvironment server, System.Action<MasterData> onCompleteCb)
    {
        this.server = server;
        this.onCompleteCb = onCompleteCb;
        StartCoroutine(DownloadDm());
    }

    IEnumerator DownloadDm()
    {
        var loadingObj = LoadingPopupManager.Show();

        AppConfig.GameServer = server;
        BBPrefs.SavedDevEnvSelection = server;
        yield break;
    }

    IEnumerator InitializeAssetBundleManager()
    {
        var assetBundleUrl = string.Format(baseUrl, assetVersion);

        var isInitComplete = false;
        // The coroutine polls once per frame until the initialization callback sets the flag.
        AssetBundleManager.Instance.Initialize(assetBundleUrl, 10, 0, 30, 50, 100, 30, 0.5f,0,0,(e) =>
        {
            isInitComplete = true;
        });   

        while (!isInitComplete)
        {
            yield return null;
        }
    }
}
