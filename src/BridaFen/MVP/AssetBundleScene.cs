/*
 * Loads a scene stored in an asset bundle as an MVP scene. OnPush shows a loading popup around the
 * base push, then fires onLoadCompleteCb and hides the popup. GotoScene starts the bundle load and
 * returns a coroutine that waits until the progress handler reaches 1 and no level is loading.
 */
using System;
using System.Collections;
using System.IO;

namespace BridaFen.MVP
{
    public class AssetBundleScene : Scene
    {
        public Action onLoadCompleteCb;
        private string _scenePath;

        public AssetBundleScene(string scenePath, object model = null)
            : base(SceneName.AssetBundleScene, model)
        {
            _scenePath = scenePath;
            sceneName = Path.GetFileNameWithoutExtension(_scenePath);
        }

        public override System.Collections.IEnumerator OnPush()
        {
            object loading = LoadingPopupManager.Show();
            // The constructor sets the display name to the file name without extension; this swaps
            // in the full path before pushing.
            sceneName = _scenePath;
            yield return Singleton<MVPStack>.Instance.StartCoroutine(base.OnPush());

            if (onLoadCompleteCb != null)
            {
                onLoadCompleteCb();
            }

            LoadingPopupManager.Hide(loading);
        }

        protected override UnityEngine.YieldInstruction GotoScene(string sceneName)
        {
            var progressHandler = new DownloadProgressHandler();
            // A failed load ends the wait too, without the load-complete callback.
            Singleton<AssetBundleManager>.Instance.LoadScene(_scenePath, false, true, progressHandler.UpdatePercentaje, error =>
            {
                if (error != null)
                {
                    onLoadCompleteCb = null;
                    progressHandler.UpdatePercentaje(1f);
                }
            });

            // The sceneName argument is not used; the load always uses _scenePath.
            return Singleton<MVPStack>.Instance.StartCoroutine(WaitForSceneLoad(progressHandler));
        }

        IEnumerator WaitForSceneLoad(DownloadProgressHandler progressHandler)
        {
            yield return Singleton<MVPStack>.Instance.StartCoroutine(progressHandler.WaitUntilDone());
            // After progress reaches 1, this also waits for Unity's level-loading flag to clear.
            while (UnityEngine.Application.isLoadingLevel)
            {
                yield return null;
            }
        }
    }

    public class DownloadProgressHandler
    {
        private float currentPercentage = 0f;

        public DownloadProgressHandler()
        {
        }

        public void UpdatePercentaje(float percentaje)
        {
            currentPercentage = percentaje;
        }

        public System.Collections.IEnumerator WaitUntilDone()
        {
            // Completion means the last reported value is at least 1. A load that never reports 1
            // keeps this waiting.
            while (currentPercentage < 1f)
            {
                yield return null;
            }
        }
    }
}
