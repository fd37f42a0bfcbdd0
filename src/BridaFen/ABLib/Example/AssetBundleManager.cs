using System;
using System.Collections;
using System.Collections.Generic;
using BridaFen.CacheModule;
using BridaFen.DownloadModule;
using BridaFen.DownloadModule.WWW;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BridaFen.ABLib.Example
{
	/// <summary>
	/// Test-only singleton that wraps the bundle service and counts loads so it can trigger
	/// cleanup.
	/// </summary>
	[Inspect]
	public class AssetBundleManager : MonoBehaviour
	{
		private static AssetBundleManager _instance;

		public static AssetBundleManager Instance
		{
			get
			{
				// Created lazily on first access and kept across scene loads by Awake.
				if (_instance == null)
				{
					var gameObject = new GameObject("AssetBundleManager");
					_instance = gameObject.AddComponent<AssetBundleManager>();
				}

				return _instance;
			}
		}

		[Inspect]
		private IAssetBundleService _assetBundleService;

		private bool _initializing;
		public bool Initialized { get; private set; }

		private int _cleanupWarningPeriod;
		private int _autoCleanupTreshold;

		[Inspect] 
		public int LoadAssetCount { get; private set; }

		private void Awake()
		{
			const string msg = "/!\\ DO NOT USE THIS COMPONENT IN PRODUCTION, THIS IS MEANT FOR TESTING /!\\";
			Debug.LogError(msg);

			DontDestroyOnLoad(gameObject);
		}

		public void Initialize(
				string baseUrl,
				string platform,
				int concurency,
				int cleanupWarningPeriod,
				int autoCleanupTreshold,
				string indexUrl,
				Checksum indexChecksum,
				Action<Exception> callback
			)
		{
			// Initialize may run only once; if it fails, _initializing stays true and every later
			// call throws.
			if (_initializing || Initialized)
				throw new InvalidOperationException();

			_cleanupWarningPeriod = cleanupWarningPeriod;
			_autoCleanupTreshold = autoCleanupTreshold;

			_initializing = true;

			var downloadService = DownloadService.Factory.Create(gameObject, 10);

			// The cache is created with 0 as its argument.
			var cache = new RefCountCache<string, IAssetBundleResource>(0);

			// NOTE: we don't check index checksum because we can not have its checksum in its own data
			// So we let the user check a different checksum for the index (this is more secure that way anyway) and check the .ab checksum from the index.
			// Passing 0 for these tests will simply always download the index.
			AssetBundleServiceFactory.Create(this, downloadService, baseUrl, 0, 0, cache, 10, (e, s) =>
					{
						if (e != null)
						{
							if (callback != null)
								callback(e);
						}
						else
						{
							_assetBundleService = s;
							Initialized = true;
							_initializing = false;
							if (callback != null)
								callback(null);
						}
					});
		}

		public IEnumerable<string> GetAllNames()
		{
			if (!Initialized) throw new InvalidOperationException();
			return _assetBundleService.AssetDefinitionRepository.DefinitionRepository.GetAllNames();
		}

		public ICancelableOperation InstantiateAsset<T>(
				   string assetBundleName, 
				   string assetName, 
				   AssetBundlePriorityType priority,
				   Action<float> progressCallback,
				   Action<Exception, T> callback) where T : UnityEngine.Object
		{
			if (_assetBundleService == null)
				throw new InvalidOperationException();

			// Counts every request, including cancelled ones. A period of zero throws
			// DivideByZeroException.
			if ((++LoadAssetCount % _cleanupWarningPeriod) == 0)
			{
				Debug.LogWarning(string.Format(
					"We loaded {0} different assets since last clean up, consider calling cleanup periodically!", LoadAssetCount));
			}

			return _assetBundleService.InstantiateAsset(assetBundleName, assetName, true, priority, progressCallback, delegate(Exception e, T a)
					{
						if (callback != null)
							callback(e, a);

						// Checked after the caller's callback, so the asset has been handed over
						// before cleanup starts.
						if (LoadAssetCount >= _autoCleanupTreshold)
						{
							Debug.LogWarning(string.Format(
								"We loaded {0} different assets since last clean up, trigerring an automatic cleanup...", LoadAssetCount));
							
							Cleanup();
						}
					});

		}

		private bool _cleaningUp;
		public void Cleanup(Action callback = null)
		{
			StartCoroutine(CleanupCoroutine(callback));
		}

		/// <summary>
		/// Runs one cleanup at a time. Overlapping requests wait for the running one and then run
		/// their own pass.
		/// </summary>
		private IEnumerator CleanupCoroutine(Action callback)
		{
			if (_cleaningUp)
			{
				// mostly unlikely path unless you play by making
				// multiple cleanup requests in a row... stupid tester...
				Debug.LogWarning("Waiting on cleanup to complete...");
				do
				{
					yield return null;
				}
				while(_cleaningUp);
			}
			_cleaningUp = true;

			// Actual call to unity unused assets cleanup
			yield return Resources.UnloadUnusedAssets();

			// The counter resets only after Unity has finished unloading.
			LoadAssetCount = 0;
			_cleaningUp = false;

			if (callback != null)
				callback();

		}
	}
}
