/*
 * Runs asset bundle downloads, at most four at once, as coroutines on the supplied MonoBehaviour.
 * Add records an asset against a Download keyed by bundle id, reusing an unexpired one from this
 * queue, its pending list or the Other queue. A new download goes to the active list, or to the
 * pending list if the queue is already complete; Reset later swaps the pending list in. Each
 * download's success, error and network-error events lead to Success, Error or NetworkError, which
 * free a slot, check for completion and call Start to refill it. Repeated network failures put
 * State into NetworkError, which stops new launches, and hand a resume callback to OnNetworkError
 * listeners.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

namespace BridaFen.EZBundles {
  public class DownloadQueue {
    public enum DownloadState {
      Ready,
      QueueComplete,
      NetworkError,
    }

    /// <summary>
    /// With ten downloads queued and none running, Start launches indices 0 to 3 and leaves
    /// downloadIndex at 4.
    /// </summary>
    const int MaxDownloads = 4;

    static readonly TimeSpan RetryDelay = TimeSpan.FromSeconds(1);

    readonly MonoBehaviour instance;
    /// <summary>
    /// Gets true for each success that was not a cache hit and false for each network error; its
    /// IsError chooses between a retry and a network error.
    /// </summary>
    readonly ErrorTracking errorTracking = new ErrorTracking(TimeSpan.FromSeconds(10), 0.5f);

    /// <summary>
    /// downloadIndex walks this list in order, so every entry before the index has been started.
    /// </summary>
    List<Download> downloadQueue = new List<Download>();
    /// <summary>
    /// Holds downloads created while State is QueueComplete until Reset makes this the active list.
    /// </summary>
    List<Download> pendingDownloadQueue = new List<Download>();
    readonly HashSet<Download> currentDownloads = new HashSet<Download>();

    int downloadIndex = 0;

    readonly ICache<AssetBundle> bundleCache;
    /// <summary>
    /// Static, so one lock is shared by every DownloadQueue, including the Other queue that
    /// GetDownload searches.
    /// </summary>
    static readonly object queueSync = new object();

    public event Action<DownloadQueue> OnQueueComplete;
    public event Action<string> OnDownloadComplete;
    public event OnErrorDelegate OnError;
    public event OnNetworkErrorDelegate OnNetworkError;

    public DownloadQueue(MonoBehaviour instance, ICache<AssetBundle> bundleCache) {
      this.instance = instance;
      this.bundleCache = bundleCache;
    }

    public bool LoadAssets { get; set; }

    /// <summary>
    /// Leaves out downloads whose Error is non-empty.
    /// </summary>
    public IEnumerable<Download> Downloads {
      get {
        foreach (var download in downloadQueue)
          if (string.IsNullOrEmpty(download.Error))
            yield return download;
      }
    }

    public void Add(int bundleId, uint crc, string url, string assetName, string assetPath, long size, bool isLoadRequired) {
      // The name is required because it is the key into the download's AssetNames map.
      if (string.IsNullOrEmpty(assetName))
        throw new ArgumentNullException("assetName cannot be null");
      var download = GetDownload(bundleId, crc, url, assetName, size);
      Download.DownloadAction downloadAction;
      // Adding an asset again keeps its existing action, and LoadAsset can only be switched on
      // here, never off.
      if (!download.AssetNames.TryGetValue(assetName, out downloadAction))
        downloadAction = new Download.DownloadAction { AssetPath = assetPath };
      if (LoadAssets && isLoadRequired)
        downloadAction.LoadAsset = true;
      download.AssetNames[assetName] = downloadAction;
    }

    public DownloadQueue Other { get; set; }

    /// <summary>
    /// Searches this queue and then Other for an unexpired download, so a bundle asked for through
    /// both queues is fetched once; only when neither has one is a new download made and wired to
    /// this queue's handlers.
    /// </summary>
    Download GetDownload(int bundleId, uint crc, string url, string assetName, long size) {
      var download = GetDownload(bundleId);
      if (download != null)
        return download;
      if (Other != null) {
        download = Other.GetDownload(bundleId);
        if (download != null)
          return download;
      }
      lock (queueSync) {
        download = new Download(bundleId, crc, url, size, bundleCache);
        download.OnSuccess += () => Success(download);
        download.OnError += () => Error(download);
        download.OnNetworkError += () => NetworkError(download);
        if (State == DownloadState.QueueComplete) {
          pendingDownloadQueue.Add(download);
        } else {
          downloadQueue.Add(download);
        }
      }
      return download;
    }

    Download GetDownload(int bundleId) {
      lock (queueSync) {
        foreach (var download in downloadQueue)
          if (download.BundleId == bundleId && !download.IsExpired)
            return download;
        foreach (var download in pendingDownloadQueue)
          if (download.BundleId == bundleId && !download.IsExpired)
            return download;
      }
      return null;
    }

    public DownloadState State { get; set; }

    /// <summary>
    /// Throws away the finished active list, promotes the pending list, reuses the emptied list as
    /// the new pending list and restarts from index 0.
    /// </summary>
    public void Reset() {
      downloadQueue.Clear();
      var swap = downloadQueue;
      downloadQueue = pendingDownloadQueue;
      pendingDownloadQueue = swap;
      downloadIndex = 0;
      State = DownloadState.Ready;
      Start();
    }

    public void Start() {
      if (State != DownloadState.Ready)
        return;
      while (currentDownloads.Count < MaxDownloads && downloadIndex < downloadQueue.Count) {
        var download = downloadQueue[downloadIndex++];
        currentDownloads.Add(download);
        instance.StartCoroutine(download.Start());
      }

      // Running downloads flagged with a network error are started again, which is how a resume
      // after NetworkError gets stalled downloads going.
      foreach (var download in currentDownloads) {
        if (download.IsNetworkError) {
          instance.StartCoroutine(download.Start());
        }
      }

    }

    void Success(Download download) {
      currentDownloads.Remove(download);
      // With no load planned, the download is marked expired and its URL expired from the cache,
      // so a later Add for that bundle id creates a new Download.
      if (bundleCache != null && !download.IsLoadPlanned) {
        download.IsExpired = true;
        bundleCache.ExpireItem(download.Url);
      }

      if (!download.IsCacheHit)
        errorTracking.AddResult(true);

      CheckQueueComplete();
      if (OnDownloadComplete != null) {
        foreach (var downloadAction in download.AssetNames.Values)
          OnDownloadComplete(downloadAction.AssetPath);
      }
      Start();
    }

    void Error(Download download) {
      currentDownloads.Remove(download);
      // Every asset gets OnDownloadComplete even on failure, so anything waiting on those paths
      // can finish; OnError goes only to assets marked LoadAsset.
      foreach (var downloadAction in download.AssetNames.Values) {
        if (downloadAction.LoadAsset)
          OnError(download.Error, downloadAction.AssetPath);
        if (OnDownloadComplete != null)
          OnDownloadComplete(downloadAction.AssetPath);
      }
      CheckQueueComplete();
      Start();
    }

    void CheckQueueComplete() {
      // Complete needs every queued download started and none running; with five queued,
      // downloadIndex must be 5 and currentDownloads empty.
      if (State == DownloadState.Ready && downloadIndex == downloadQueue.Count && currentDownloads.Count == 0) {
        State = DownloadState.QueueComplete;
        OnQueueComplete(this);
      }
    }

    /// <summary>
    /// Every network error is counted, but while State is already NetworkError nothing else
    /// happens. forceFail, passed when the Other queue fails, skips the retry.
    /// </summary>
    void NetworkError(Download download, bool forceFail = false) {
      errorTracking.AddResult(false);
      if (State == DownloadState.NetworkError)
        return;
      if (!forceFail && !errorTracking.IsError) {
        instance.StartCoroutine(RetryDownload(download));
      } else {
        State = DownloadState.NetworkError;
        if (Other != null)
          Other.NetworkError(download, true);
        // The resume callback clears the error history, returns to Ready and calls Start, which
        // restarts downloads flagged with network errors.
        OnNetworkError(download.Error, download.Url, () => {
          errorTracking.Clear();
          State = DownloadState.Ready;
          Start();
        });
      }
    }

    /// <summary>
    /// Counts only running downloads that report IsPending, not queued ones that have not started.
    /// </summary>
    public int NumDownloadsPending {
      get {
        var count = 0;
        foreach (var download in currentDownloads) {
          if (download.IsPending) {
            count += 1;
          }
        }
        return count;
      }
    }

    /// <summary>
    /// Waits one second, then restarts only if the queue is still Ready and the download is not
    /// already pending.
    /// </summary>
    IEnumerator RetryDownload(Download download) {
      yield return new WaitForSeconds((float)RetryDelay.TotalSeconds);
      if (State == DownloadState.Ready && !download.IsPending)
        yield return instance.StartCoroutine(download.Start());
    }
  }
}
