/*
 * Wraps an asset bundle service behind a singleton. Initialize builds a download service, an MRU
 * cache registered with a time component, and the service itself; scene and asset loads are then
 * forwarded to that service at set priorities. Asset instantiation tries embedded assets first,
 * counts loads to warn about or trigger cleanup, and tracks pending operations so CancelAll can
 * cancel them. When a feature flag is on, download failures are queued, and a single retry popup
 * replays them once the user confirms. Most calls rely on the service that Initialize sets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BridaFen.ABLib;
using BridaFen.CacheModule;
using BridaFen.DownloadModule;
using BridaFen.DownloadModule.WWW;
using BridaFen.MVP;
using BridaFen.TimeModule;
using UnityEngine;


[Inspect]
public partial class AssetBundleManager : Singleton<AssetBundleManager>
{
    [Inspect]
    private IAssetBundleService _assetBundleService;

    /// <summary>
    /// Seconds allowed per path when PreloadAssets derives its overall time limit.
    /// </summary>
    private const int MaxLoadTimePerAsset = 30;
    /// <summary>
    /// Operations still in flight. Each one is removed when it completes, and CancelAll cancels
    /// whatever remains.
    /// </summary>
    private readonly List<ICancelableOperation> _cancelOps = new List<ICancelableOperation>();
    private bool _initializing;
    private int _cleanupWarningPeriod;
    private int _autoCleanupThreshold;
    private bool _cleaningUp;
    private StandardPopupDataModel _retryPopupModel;
    /// <summary>
    /// Deferred loads that Retry replays after the user confirms the popup.
    /// </summary>
    private List<Action> _retryOperations = new List<Action>();

    [Inspect]
    public int LoadAssetCount { get; private set; }
    public bool Initialized { get; private set; }

    public void Initialize(string baseUrl, int concurrency, int cacheCapacity, float cacheExpirationThreshold, int cleanupWarningPeriod, int autoCleanupThreshold, int cacheSpringThreshold,
        float cacheSpringStiffness, uint indexCRC, uint manifestCRC, Action<Exception> callback)
    {
        // A repeat call reports success at once, even while the first initialization is still
        // pending, so a null error here does not mean the service is ready.
        if (_initializing || Initialized)
        {
            if (callback != null)
                callback(null);
            return;
        }
		
		_initializing = true;
        _cleanupWarningPeriod = cleanupWarningPeriod;
        _autoCleanupThreshold = autoCleanupThreshold;

        var downloadService = DownloadService.Factory.Create(gameObject, concurrency, 0.25f, 100);
        var cache = new MRUCache<string, IAssetBundleResource>(cacheCapacity, cacheExpirationThreshold, cacheSpringThreshold, cacheSpringStiffness);

        // Reuses an existing time component if one exists; otherwise it adds the decorator that
        // DestroyComponents later removes.
        var timeMachine = gameObject.GetComponent(typeof(ITimeMachine)) as ITimeMachine ?? gameObject.AddComponent<UnityTimeMachineDecorator>();
        timeMachine.Register(cache);

        try
        {
            AssetBundleServiceFactory.Create(this, downloadService, baseUrl, (Checksum)indexCRC, (Checksum)manifestCRC, cache, 10, (e, s) =>
            {
                // With an error, the callback (if any) is told and the manager stays
                // uninitialized.
                if (e != null)
                {
                    _initializing = false;
                    if (callback != null)
                    {
                        callback(e);
                    }
                    return;
                }

                _assetBundleService = s;

                // The callback runs before Initialized becomes true, so code inside it still sees
                // Initialized as false.
                if (callback != null) 
                    callback(null);

                Initialized = true;
	            _initializing = false;
            });
        }
        catch (Exception e)
        {
            // Synchronous failures from the factory clear the pending flag, so Initialize can be
            // called again.
            _initializing = false;
            if (e != null)
            {
                Log.Error("An error occurred while initializing asset bundle manager: {0}", e);
            }

            if (callback != null)
            {
                callback(e);
            }
        }
    }

    public ICancelableOperation PreloadScene(string scenePath, Action<float> progressCb, Action<Exception> exceptionCb)
    {
        return _assetBundleService.PreloadScene(scenePath, AssetBundlePriorityType.Medium, progressCb, exceptionCb);
    }

    public ICancelableOperation LoadScene(string scenePath, bool additive, bool loadAsync, Action<float> progressCb, Action<Exception> errorCb)
    {
        return _assetBundleService.LoadScene(scenePath, additive, loadAsync, AssetBundlePriorityType.Medium, progressCb, errorCb);
    }

    public ICancelableOperation InstantiateAsset<T>(string path, Action<T> onComplete, Action<string> onError = null) where T : UnityEngine.Object
    {
        return InstantiateAsset(path, AssetBundlePriorityType.Medium, onComplete, onError);
    }

    public ICancelableOperation InstantiateAsset<T>(string path, AssetBundlePriorityType priority, Action<T> onComplete, Action<string> onError = null, bool checkEmbedded = true, bool loadAsync = false) where T : UnityEngine.Object
    {
        // If the embedded path fails, the fallback reruns this method with checkEmbedded false, so
        // the second attempt goes straight to bundles.
        if (checkEmbedded && EmbeddedAssetManager.Instance.IsAssetEmbedded(path))
        {
            return EmbeddedAssetManager.Instance.InstantiateAsset<T>(path, onComplete, () =>
            {
                InstantiateAsset(path, priority, onComplete, onError, false, loadAsync);
            });
        }
        // Delivers the result to the caller. When there is an error but no onError, control falls
        // through, and onComplete receives whatever asset came back alongside the error.
        Action<Exception, T> callback = (e, a) =>
        {
            if (e != null && onError != null)
            {
                onError(e.Message);
            }
            else if (onComplete == null)
            {
                Log.Error("Unable to return downloaded asset for path [{0}] because onComplete calllback is null", path);
                var extra = new Dictionary<string, object>
                {
                    { "currentScene", Singleton<MVPStack>.Instance.CurrentScene.ToString() },
                    { "path", path }
                };
                Reporting.ReportAnalytics("PERFORMANCE", "ORPHAN_ASSET_DOWNLOAD", extra);
            }
            else
            {
                onComplete(a);
            }
        };

        // No progress reporting is passed down; this stays null.
        Action<float> progress = null;
        ICancelableOperation cancelOp = null;

        var uniqueAnalyticKey = Reporting.StartRecordAssetLoadTime(path);
        try
        {
            if (_assetBundleService == null)
            {
                throw new InvalidOperationException("AssetBundleService not initialized.");
            }

            // Every call that reaches here increments the counter until CleanupCoroutine resets
            // it. With a period of 50, the warning fires at the 50th load, the 100th, and so on.
            if (++LoadAssetCount % _cleanupWarningPeriod == 0)
            {
                Log.Warning("We loaded {0} different assets since last clean up, consider calling cleanup periodically!", LoadAssetCount);
            }

            // If the service completes synchronously, the completion lambda runs before cancelOp
            // is assigned. It then sees cancelOp as null and clears this flag, so an operation
            // that has already finished is never added to _cancelOps.
            bool shouldQueueCancelOp = true;
            
            cancelOp = _assetBundleService.InstantiateAsset<T>(path, loadAsync, priority, progress, (e, a) =>
            {
                bool needAutoRetry = cancelOp == null;
                shouldQueueCancelOp = !needAutoRetry;

                if (!needAutoRetry)
                {
                    _cancelOps.Remove(cancelOp);
                }

                // Only errors whose message starts with "Unable to download" are deferred. The
                // caller's callbacks are held until the user retries, and the replay passes
                // checkEmbedded false and leaves loadAsync at its default.
                if (ThriftMasterData.AvailableFeature.IsFeatureAvailable(Const.AvailableFeatures.AutoRetryDownload))
                {
                    if (e != null && e.Message.StartsWith("Unable to download"))
                    {
                        // Count + 1 is the position this failure takes in the pending queue.
                        Reporting.ReportAssetLoadError(e, _retryOperations.Count + 1);
                        _retryOperations.Add(
                        () => InstantiateAsset(path, priority, onComplete, onError, false));
                        ShowDownloadRetry();
                        return;
                    }
                }

                callback(e, a);

                // Automatic cleanup
                if (LoadAssetCount >= _autoCleanupThreshold)
                {
                    Log.Warning("We loaded {0} different assets since last clean up, trigerring an automatic cleanup...", LoadAssetCount);
                    Cleanup(null);
                }

                // Load time is accumulated only when a result is delivered, because the
                // deferred-retry branch returns earlier.
                Reporting.AccumulateAssetLoadTime(uniqueAnalyticKey);
            });

            if (shouldQueueCancelOp)
                _cancelOps.Add(cancelOp);
            return cancelOp;
        }
        catch (Exception e)
        {
            // This covers both a missing service and exceptions from the service call. The error
            // goes through the same callback and null is returned, so callers must handle a null
            // operation.
            if (cancelOp != null)
            {
                _cancelOps.Remove(cancelOp);
            }

            Log.Error("An error occurred while instantiating {0}: {1}", path, e);
            callback(e, null);
            Reporting.AccumulateAssetLoadTime(uniqueAnalyticKey);
            return null;
        }
    }

    public IEnumerator PreloadAssets(IEnumerable<string> paths)
    {
        // The limit scales with the count: three paths allow 90 seconds. paths is enumerated here
        // and again by the loader.
        return PreloadAssets(paths, MaxLoadTimePerAsset * paths.Count());
    }

    public IEnumerator PreloadAssets(IEnumerable<string> paths, int maxLoadTime)
    {
        var coroutine = PreloadAssets(paths, updateProgress: null, callback: null);
        float totalTime = 0;

        // Steps the inner coroutine once per frame and discards what it yields. Once the summed
        // deltaTime exceeds the limit, stepping stops and the rest of the load is abandoned.
        while (coroutine.MoveNext())
        {
            if (totalTime > maxLoadTime)
                break;

            totalTime += Time.deltaTime;
            yield return null;
        }
    }

    public IEnumerator PreloadAssets(IEnumerable<string> paths, Action<float> updateProgress, Action<Exception[]> callback)
    {
        // Preloads run at Background priority.
        return PreloadAssets(paths, AssetBundlePriorityType.Background, updateProgress, callback);
    }

    public void Cleanup(Action callback = null)
    {
        StartCoroutine(CleanupCoroutine(callback));
    }

    public void CancelAll()
    {
        // Cancels every tracked operation and empties the list.
        _cancelOps.ForEach(cancelOp => cancelOp.Cancel());
        _cancelOps.Clear();
    }

    /// <summary>
    /// Does nothing if the manager is not initialized. Afterwards, both flags are false, so
    /// Initialize can run again from scratch.
    /// </summary>
    public IEnumerator DestroyService()
    {
        if (!Initialized)
            yield break;

        CancelAll();
        DestroyComponents();

        yield return Resources.UnloadUnusedAssets();

        Initialized = false;
        _initializing = false;
    }

    IEnumerator CleanupCoroutine(Action callback)
    {
        // A second cleanup request waits for the running one, then calls back without unloading
        // again.
        if (_cleaningUp)
        {
            Log.Warning("Waiting on cleanup to complete...");
            do
            {
                yield return null;
            } while (_cleaningUp);

            if (callback != null)
                callback();
            yield break;
        }

        _cleaningUp = true;
        // Resetting the count first keeps the automatic cleanup in InstantiateAsset from firing
        // again on every completion while this one runs.
        LoadAssetCount = 0;

        yield return Resources.UnloadUnusedAssets();

        _cleaningUp = false;

        if (callback != null)
            callback();
    }

    void ShowDownloadRetry()
    {
        // Only one retry popup is shown at a time; later failures join the queue that this popup
        // will replay.
        if (_retryPopupModel != null)
        {
            return;
        }
        
        _retryPopupModel = StandardPopupDataModel.DownloadRetry(Retry);

        // Chooses different stack flags while the MVP stack reports that it is loading.
        var behavior = Singleton<MVPStack>.Instance.IsLoading ? StackBehaviour.DontStackModel | StackBehaviour.HideImmediately : StackBehaviour.Default;
        Singleton<MVPStack>.Instance.Push(
            new Popup(_retryPopupModel, _retryPopupModel.scene, true), behavior);
    }

    void Retry()
    {
        if (_retryOperations.Count == 0)
        {
            return;
        }

        _assetBundleService.AssetBundleRepository.Clear(); // Discard potentially corrupted cached resource


        // Iterates over a copy because each replay can fail again and append to _retryOperations.
        // New failures are new delegates, so removing the replayed ones leaves them queued.
        var retryOperationsSafeCopy = new List<Action>(_retryOperations);
        foreach (var retryOperation in retryOperationsSafeCopy)
        {
            retryOperation();
            _retryOperations.Remove(retryOperation);
        }

        _retryPopupModel = null;
    }
    
    protected override void OnDestroy()
    {
        base.OnDestroy();

        // Only an initialized manager has components and a service to tear down.
        if (Initialized)
        {
            CancelAll();
            DestroyComponents();
        }
    }

    private void DestroyComponents()
    {
        var timeMachine = GetComponent<UnityTimeMachineDecorator>();
        if (timeMachine != null)
        { 
            Destroy(timeMachine);
        }

        var downloadService = GetComponent<DownloadService>();
        if (downloadService != null)
        {
            Destroy(downloadService);
        }
																													
		// _assetBundleService is dereferenced here, so callers invoke this only when Initialized
		// is true.
		if (_assetBundleService.AssetBundleRepository != null)
        {
			_assetBundleService.AssetBundleRepository.Clear();
		}

        Destroy(_assetBundleService as UnityEngine.Object);
    }
}
