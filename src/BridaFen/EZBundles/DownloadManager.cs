/*
 * Turns manifest asset paths into bundle downloads and loads the named assets once a queue
 * finishes. LoadAsset finds a path's manifest entry and enqueues the bundles of its dependencies,
 * depth first, then its own bundle. It uses either the main queue (assets get loaded) or the
 * low-priority queue (download only). When a queue completes, LoadAssets loads the flagged assets,
 * resets that queue and expires cached bundles once both queues are idle. Network errors are held
 * until neither queue has pending downloads, then reported through OnNetworkError with one retry
 * action. Call Initialize, then SetManifest, before LoadAsset.
 */
using System;
using System.Collections;
using UnityEngine;

namespace BridaFen.EZBundles
{
	class DownloadManager : Singleton<DownloadManager>
	{
		public event OnErrorDelegate OnError;
		public event Action<string> OnDownloadComplete;
		public event OnNetworkErrorDelegate OnNetworkError;
		public event OnLoadDelegate OnLoad;
		public event Action OnAssetsLoaded;

		string assetPath;
		DownloadQueue downloadQueue, lowPriorityDownloadQueue;
		ICache<AssetBundle> bundleCache;
		Action downloadRetry, lowPriorityDownloadRetry;

		bool isLoadingAssets;
		string loadingErrors;

		public void Initialize(ICache<AssetBundle> bundleCache)
		{
			if (bundleCache != null)
			{
				this.bundleCache = bundleCache;
				// Unload(false) frees the bundle's data but leaves objects already loaded from it
				// alive.
				this.bundleCache.OnExpire += delegate(AssetBundle assetBundle) {
					if (assetBundle != null)
					{
						assetBundle.Unload(false);
					}
				};
			}

			// Only the main queue sets LoadAssets; both queues still report completion to
			// LoadAssets.
			downloadQueue = new DownloadQueue(this, this.bundleCache) { LoadAssets = true };
			downloadQueue.OnError += HandleOnError;
			downloadQueue.OnNetworkError += HandleNetworkError;
			downloadQueue.OnQueueComplete += LoadAssets;
			downloadQueue.OnDownloadComplete += HandleOnDownloadComplete;

			lowPriorityDownloadQueue = new DownloadQueue(this, this.bundleCache);
			lowPriorityDownloadQueue.OnError += HandleOnError;
			lowPriorityDownloadQueue.OnNetworkError += HandleLowPriorityNetworkError;
			lowPriorityDownloadQueue.OnQueueComplete += LoadAssets;
			lowPriorityDownloadQueue.OnDownloadComplete += HandleOnDownloadComplete;

			downloadQueue.Other = lowPriorityDownloadQueue;
			lowPriorityDownloadQueue.Other = downloadQueue;
			
			// Collects every Unity log message raised while isLoadingAssets is true (during
			// assetBundle.Load), newline-separated, into loadingErrors; LoadAsset traces and
			// clears it afterwards.
			Application.RegisterLogCallback(delegate(string text, string stackTrace, LogType type) {
				if (isLoadingAssets)
				{
					if (!String.IsNullOrEmpty(loadingErrors))
					{
						loadingErrors += "\n";
					}
					loadingErrors += text;
				}
			});
		}

		public bool UseLocalAssets { get; set; }

		/// <summary>
		/// Cached bundles are dropped before the manifest changes; assetPath becomes the prefix
		/// GetBundleUrl puts before each bundle name.
		/// </summary>
		public void SetManifest(EZBundleManifest manifest, string assetPath)
		{
			if (bundleCache != null)
			{
				bundleCache.Clear();
			}

			Manifest = manifest;
			this.assetPath = assetPath;
		}

		public EZBundleManifest Manifest { get; private set; }

		/// <summary>
		/// Loads or downloads (if low priority) any missing assets at the given path in the Manifest and their dependencies
		/// </summary>
		/// <param name="path"></param>
		/// <param name="downloadOnly">If true, assets will be downloaded with a low priority and will not be loaded.</param>
		public void LoadAsset(string path, bool downloadOnly)
		{
			// Null and empty paths both throw.
			if (String.IsNullOrEmpty(path))
			{
				throw new ArgumentNullException("LoadAsset called with empty path");
			}

			var asset = GetAssetWithPath(path);
			if (asset == null)
			{
				// An unknown path still raises OnDownloadComplete after OnError, so a listener
				// waiting for that path is not left hanging.
				HandleOnError("Asset path " + path + " not in manifest", path);
				HandleOnDownloadComplete(path);
			}
			else
			{
				if (downloadOnly)
				{
					AddAssetToQueue(asset, lowPriorityDownloadQueue, false);
					lowPriorityDownloadQueue.Start();
				}
				else
				{
					AddAssetToQueue(asset, downloadQueue, true);
					downloadQueue.Start();
				}
			}
		}

		void HandleNetworkError(string error, string path, Action retry)
		{
			// With no OnNetworkError subscriber the retry is dropped and nothing is reported; a
			// coroutine starts only if the low-priority side has no retry waiting.
			if (OnNetworkError != null)
			{
				downloadRetry = retry;
				if (lowPriorityDownloadRetry == null)
				{
					StartCoroutine(ShowNetworkErrorWhenDownloadsFinish(error, path));
				}
			}
		}

		void HandleLowPriorityNetworkError(string error, string path, Action retry)
		{
			if (OnNetworkError != null)
			{
				lowPriorityDownloadRetry = retry;
				if (downloadRetry == null)
				{
					StartCoroutine(ShowNetworkErrorWhenDownloadsFinish(error, path));
				}
			}
		}

		/// <summary>
		/// Polls once per frame (yield return 0) until both queues report zero pending, e.g. 2 main
		/// plus 1 low-priority keeps waiting. It then hands RetryDownload to OnNetworkError.
		/// </summary>
		IEnumerator ShowNetworkErrorWhenDownloadsFinish(string error, string path)
		{
			System.Diagnostics.Trace.Write("Showing network error dialog when downloads finish...", "EZBundles");
			while (true)
			{
				var numPending = downloadQueue.NumDownloadsPending;
				var numLowPriPending = lowPriorityDownloadQueue.NumDownloadsPending;
				if (numPending + numLowPriPending > 0)
				{
					System.Diagnostics.Trace.Write("There are " + numPending + " downloads pending and " + numLowPriPending + " low priority downloads pending", "EZBundles");
				}
				else
				{
					break;
				}
				yield return 0;
			}

			System.Diagnostics.Trace.Write("Showing network error dialog", "EZBundles");
			OnNetworkError(error, path, RetryDownload);
		}

		void RetryDownload()
		{
			// Each stored retry runs once and is cleared, so a later error from either queue can
			// schedule a new report.
			if (downloadRetry != null)
			{
				downloadRetry();
				downloadRetry = null;
			}
			if (lowPriorityDownloadRetry != null)
			{
				lowPriorityDownloadRetry();
				lowPriorityDownloadRetry = null;
			}
		}

		void HandleOnError(string error, string path)
		{
			if (OnError != null)
			{
				OnError(error, path);
			}
		}

		void HandleOnDownloadComplete(string path)
		{
			if (OnDownloadComplete != null)
			{
				OnDownloadComplete(path);
			}
		}
		
		Asset GetAssetWithPath(string path)
		{
			// Exact string match; the first matching asset wins, null if none.
			foreach (var asset in Manifest.Assets)
			{
				if (path == asset.Path)
				{
					return asset;
				}
			}
			return null;
		}
		
		/// <summary>
		/// Add this asset and any of its dependencies to the supplied queue
		/// </summary>
		/// <param name="asset"></param>
		/// <param name="queue"></param>
		/// <param name="isLoadRequired"></param>
		void AddAssetToQueue(Asset asset, DownloadQueue queue, bool isLoadRequired)
		{
			// A dependency's load flag ignores the caller's flag and depends only on its bundle.
			// An asset in bundle 3 with dependencies in bundles 5 and 3 adds the first with true
			// and the second with false. Every dependency is added before the asset itself.
			var bundle = GetBundleById(asset.BundleId);

			if (asset.Dependencies != null)
			{
				foreach (var dependency in asset.Dependencies)
				{
					var dependentAsset = GetAssetById(dependency);
					AddAssetToQueue(dependentAsset, queue, dependentAsset.BundleId != bundle.Id);
				}
			}
			queue.Add(bundle.Id, bundle.Checksum, GetBundleUrl(bundle.Id), asset.Name, asset.Path, bundle.Size, isLoadRequired);
		}
		
		void LoadAssets(DownloadQueue queue)
		{
			foreach (var download in queue.Downloads)
			{
				foreach (var assetName in download.AssetNames)
				{
					if (assetName.Value.LoadAsset)
					{
						LoadAsset(download.BundleId, assetName.Key, assetName.Value.AssetPath, download.AssetBundle);
					}
				}
			}

			// Without a cache nothing else keeps the bundles, so each one is unloaded right after
			// its assets load.
			if (bundleCache == null)
			{
				foreach (var download in queue.Downloads)
				{
					System.Diagnostics.Trace.Write("Unloading bundle " + download.BundleId + ": " + download.Url, "EZBundles");
					download.AssetBundle.Unload(false);
				}
			}

			if (OnAssetsLoaded != null)
			{
				OnAssetsLoaded();
			}

			queue.Reset();

			// Cache expiry waits until neither queue has downloads pending.
			if (bundleCache != null && downloadQueue.NumDownloadsPending == 0 && lowPriorityDownloadQueue.NumDownloadsPending == 0)
			{
				bundleCache.ExpireItems();
			}
		}
		
		void LoadAsset(int bundleId, string assetName, string assetPath, AssetBundle assetBundle)
		{
			// The flag brackets only the Load call, so the log callback captures messages from
			// this load alone.
			isLoadingAssets = true;
			var asset = assetBundle.Load(assetName);
			isLoadingAssets = false;
			
			if (loadingErrors != null)
			{
				System.Diagnostics.Trace.Write(string.Format("Error loading asset {0} ({1}) from bundle #{2}: {3}", assetName, assetPath, bundleId, loadingErrors), "EZBundles");
				loadingErrors = null;
			}

            if (asset != null)
			{
				OnLoad(assetPath, asset);
			}
			else
			{
                OnError(string.Format("Asset {0} not found in bundle {1} ({2})", assetName, bundleId, assetBundle.name), assetPath);
			}
		}
		
		Asset GetAssetById(int id)
		{
			// Ids are 1-based positions: id 4 reads Assets[3], and a mismatched Id there throws.
			var asset = Manifest.Assets[id - 1];
			if (asset.Id != id)
			{
				throw new Exception("Unexpected asset id");
			}
			return asset;
		}
		
		Bundle GetBundleById(int id)
		{
			var bundle = Manifest.Bundles[id - 1];
			if (bundle.Id != id)
			{
				throw new Exception("Unexpected bundle id");
			}
			return bundle;
		}
		
		string GetBundleUrl(int bundleId)
		{
			// Example: assetPath "bundles" and a bundle named "ui" give "bundles/ui.bytes".
			return assetPath + "/" + GetBundleById(bundleId).Name + ".bytes";
		}
	}
}
