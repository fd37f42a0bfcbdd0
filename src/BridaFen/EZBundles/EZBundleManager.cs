/*
 * Loads assets by normalized path, serving them from an asset cache when it can and otherwise
 * asking the DownloadManager singleton to fetch them. Initialize stores the root URL, serializer
 * and caches and subscribes to DownloadManager's load, error, network-error and assets-loaded
 * events. A loaded asset is written to the cache before NotificationManager fires the listener
 * that Load registered, and that listener reads the asset back from the cache. UpdateVersion
 * fetches a versioned manifest, passes it to DownloadManager and records the version only if the
 * manifest is valid.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;
using System.Text;

namespace BridaFen.EZBundles {
  public class EZBundleManager : Singleton<EZBundleManager> {
    int version;
    string assetRoot;
    string platform;

    readonly NotificationManager notificationManager;

    public Action<string, string> ErrorHandler { get; set; }
    public Action<string, string, Action> NetworkErrorHandler { get; set; }

    public EZBundleManager() {
      notificationManager = new NotificationManager();
      ErrorHandler = (error, path) => {
        Trace.Write("error downloading " + path + ": " + error, "EZBundles");
      };
      // The default network handler logs and calls resume at once, so downloads retry with no user
      // input.
      NetworkErrorHandler = (error, path, resume) => {
        Trace.Write("network error downloading " + path + ": " + error + ". Resuming...", "EZBundles");
        resume();
      };
    }

    IJsonSerialization serializer;

    public void Initialize(string assetRoot, IJsonSerialization serializer, ICache<UnityEngine.Object> assetCache, ICache<AssetBundle> bundleCache) {
      this.assetRoot = assetRoot;
      this.serializer = serializer;
      AssetCache = assetCache;
      platform = "Android";
      DownloadManager.Instance.OnLoad += Instance_OnLoad;
      DownloadManager.Instance.OnError += Instance_OnError;
      DownloadManager.Instance.OnNetworkError += Instance_OnNetworkError;
      DownloadManager.Instance.OnAssetsLoaded += Instance_OnAssetsLoaded;
      DownloadManager.Instance.Initialize(bundleCache);
    }

    static readonly char[] pathTrimChars = new[] { ' ', '/' };

    /// <summary>
    /// A cache hit calls onComplete before Load returns; otherwise onComplete runs later with the
    /// GetAs result, which is null if the asset is not a T.
    /// </summary>
    public void Load<T>(string path, Action<T> onComplete, Action<string> onError = null) where T : class {
      path = NormalizePath(path);
      var cached = GetAs<T>(path);
      if (cached != null) {
        Trace.Write("asset cache hit for " + path, "EZBundles");
        onComplete(cached);
        return;
      }
      // With no onError given, failures go to ErrorHandler along with the path.
      notificationManager.AddListener(path, () => onComplete(GetAs<T>(path)), onError ?? (error => ErrorHandler(error, path)));
      DownloadManager.Instance.LoadAsset(path, false);
    }

    /// <summary>
    /// Successes and failures both raise the counter, so the coroutine ends once every path has
    /// reported; paths is counted again each frame.
    /// </summary>
    public IEnumerator LoadToCache(IEnumerable<string> paths) {
      int numLoaded = 0;
      foreach (var path in paths) {
        Load<UnityEngine.Object>(path, cached => { Interlocked.Increment(ref numLoaded); }, error => { Interlocked.Increment(ref numLoaded); ErrorHandler(error, path); });
      }
      while (numLoaded < paths.Count())
        yield return null;
    }

    /// <summary>
    /// Progress is loaded over total, so four paths with one finished report 0.25; completed paths
    /// not in the set are ignored.
    /// </summary>
    public IEnumerator Download(IEnumerable<string> paths, Action<float> updateProgress) {
      var pending = new HashSet<string>(paths);
      var loaded = new HashSet<string>();
      Action<string> removePath = path => {
        if (pending.Remove(path))
          loaded.Add(path);
      };
      DownloadManager.Instance.OnDownloadComplete += removePath;
      try {
        while (pending.Count > 0) {
          updateProgress((float)loaded.Count / paths.Count());
          yield return null;
        }
      } finally {
        // The handler is removed once the loop ends or the enumerator is disposed.
        DownloadManager.Instance.OnDownloadComplete -= removePath;
      }
      updateProgress(1);
    }

    public IEnumerator UpdateVersion(int version) {
      // Asking for the current version does nothing; the cache is cleared only if DownloadManifest
      // accepted the manifest and set this.version.
      if (version != this.version) {
        yield return StartCoroutine(DownloadManifest(version));
        if (version == this.version)
          AssetCache.Clear();
      }
    }

    public T GetCached<T>(string path) where T : class {
      return GetAs<T>(NormalizePath(path));
    }

    /// <summary>
    /// A request for UnityEngine.Object gets the cached instance itself; any other type gets a copy
    /// made by Instantiate, and a type mismatch is logged and returns null.
    /// </summary>
    T GetAs<T>(string path) where T : class {
      if (AssetCache == null)
        return null;
      var item = AssetCache[path];
      if (item == null)
        return null;
      if (typeof(T) == typeof(UnityEngine.Object))
        return item as T;
      // Note: Would be best to use UnityEngine.Object.DuplicateObject to get a proper copy,
      // but it complicates the library greatly, since we need to keep track of extra assets 
      // that the object references here.
      var asT = UnityEngine.Object.Instantiate(item) as T;
      if (asT == null)
        Trace.Write("requested " + path + " as " + typeof(T) + ", but it is a " + item.GetType(), "EZBundles");
      return asT;
    }

    ICache<UnityEngine.Object> AssetCache { get; set; }

    IEnumerator DownloadManifest(int version) {
      // With assetRoot "cdn" and version 3 this gives "cdn/3/Android/manifest.json"; a failed
      // fetch goes to NetworkErrorHandler with the retry action.
      var url = assetRoot + "/" + version + "/" + platform + "/manifest.json";
      var fileCache = new FileCache(version, url, "ezbundle_manifest");
      yield return StartCoroutine(fileCache.ReadThrough(
        retry => NetworkErrorHandler("Could not download manifest", url, retry)));
      var json = Encoding.UTF8.GetString(fileCache.Data);
      var manifest = serializer.FromJson<EZBundleManifest>(json);
      // A null manifest or one for another version is rejected, and this.version stays unchanged.
      if (manifest == null || manifest.Version != version) {
        ErrorHandler(url, "Invalid manifest");
        yield break;
      }
      // Paths are normalized so they match the keys that Load uses.
      foreach (var asset in manifest.Assets)
        asset.Path = NormalizePath(asset.Path);
      DownloadManager.Instance.SetManifest(manifest, assetRoot + "/" + version + "/" + platform);
      this.version = version;
    }

    void Instance_OnAssetsLoaded() {
      if (AssetCache != null)
        AssetCache.ExpireItems();
    }

    void Instance_OnNetworkError(string error, string path, Action resume) {
      NetworkErrorHandler(error, path, resume);
    }

    void Instance_OnError(string error, string path) {
      Trace.Write(error, "EZBundles");
      notificationManager.OnError(error, path);
    }

    void Instance_OnLoad(string path, UnityEngine.Object asset) {
      // The asset is cached before listeners are notified so their GetAs call finds it.
      if (AssetCache != null)
        AssetCache[path] = asset;
      notificationManager.OnLoad(path);
    }

    /// <summary>
    /// " /Models/Hero/ " becomes "models/hero".
    /// </summary>
    string NormalizePath(string path) {
      path = path.Trim(pathTrimChars);
      return path.ToLowerInvariant();
    }
  }
}
