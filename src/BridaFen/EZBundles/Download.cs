using System.Linq;

namespace BridaFen.EZBundles {
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Diagnostics;
  using UnityEngine;

  /// <summary>
  /// Loads a bundle and prepares the assets it contains for use by the
  /// client.
  /// </summary>
  public class Download : IComparable<Download> {
    /// <summary>
    /// Measured against Time.time, so the limit follows scaled game time.
    /// </summary>
    private const float TimeoutSeconds = 20;
    private ICache<AssetBundle> bundleCache;

    public event Action OnSuccess;

    public event Action OnError;

    public event Action OnNetworkError;

    public bool IsExpired { get; set; }

    public long Size { get; private set; }

    public uint Checksum { get; private set; }

    public int BundleId { get; private set; }
    public string Url { get; private set; }
    public string Error { get; private set; }
    public bool IsNetworkError { get; private set; }
    public IDictionary<string, DownloadAction> AssetNames { get; private set; }
    public AssetBundle AssetBundle { get; private set; }
    public bool IsCacheHit { get; set; }
    public bool IsPending { get; private set; }

    public Download(int bundleId, uint crc, string url, long size, ICache<AssetBundle> bundleCache) {
      this.BundleId = bundleId;
      Checksum = crc;
      AssetNames = new Dictionary<string, DownloadAction>();
      Url = url;
      this.bundleCache = bundleCache;
      Size = size;
    }

    public IEnumerator Start() {
      // A Start call made while another run is in flight exits at once.
      if (IsPending) {
        yield break;
      }

      if (IsNetworkError) {
        Trace.Write("retrying bundle " + BundleId, "EZBundles");
      }

      // Clears results of any previous attempt so a retry starts fresh.
      Error = null;
      IsNetworkError = false;
      IsCacheHit = false;
      IsPending = true;

      if (bundleCache != null) {
        AssetBundle = bundleCache[Url];
        if (AssetBundle != null) {
          Trace.Write("bundle cache hit for " + Url, "EZBundles");
          IsCacheHit = true;
          IsPending = false;
          OnSuccess();
          yield break;
        }
      }

      Trace.Write("WWW.LoadFromCacheOrDownload bundle " + BundleId + " from " + Url, "EZBundles");
      var start = Time.time;
      var www = WWW.LoadFromCacheOrDownload(Url, 0, Checksum);

      // Example: starting at Time.time 3.0, a request still unfinished at 23.1 has taken 20.1
      // seconds, which exceeds the limit and sets Error.
      while (!www.isDone && string.IsNullOrEmpty(www.error)) {
        if (Time.time - start > TimeoutSeconds) {
          Trace.Write("timed out loading " + Url, "EZBundles");
          Error = "Download timed out";
          break;
        }
        yield return 0;
      }

      if (string.IsNullOrEmpty(Error)) {
        Trace.Write("done loading " + Url + ", it took " + (Time.time - start) + " seconds", "EZBundles");
        Error = www.error;
      }

      if (string.IsNullOrEmpty(Error)) {
        AssetBundle = www.assetBundle;
        if (bundleCache != null) {
          // DateTime.Now is passed only when some asset is marked for loading; otherwise
          // DateTime.MinValue is passed.
          var set = IsLoadPlanned ? DateTime.Now : DateTime.MinValue;
          bundleCache.Add(Url, AssetBundle, Size, set);
        }
        OnSuccess();
      } else if (Error.Contains("404")
          || Error.Contains("could not be loaded because it references scripts that are not compatible with the currently loaded ones")
          || Error.Contains("Cannot load cached AssetBundle")) {
        Error += string.Format("(bundle ID {0} from {1})", BundleId, Url);
        OnError();
      } else {
        IsNetworkError = true;
        OnNetworkError();
      }

      // Also disposes requests abandoned by a timeout.
      www.Dispose();
      IsPending = false;
    }

    /// <summary>
    /// Indicates whether the asset bundle contains one or more assets
    /// that are loaded.
    /// </summary>
    public bool IsLoadPlanned {
      get {
        // False when AssetNames is empty.
        return AssetNames.Values.Any(a => a.LoadAsset);
      }
    }

    /// <summary>
    /// Represents the state of an Asset to be downloaded via
    /// this Download.
    /// </summary>
    public class DownloadAction {
      public string AssetPath { get; set; }
      public bool LoadAsset { get; set; }
    }

    // Implement IComparable to support bundle downloads in URL order.
    public int CompareTo(Download other) {
      // Uses the culture-sensitive string comparison on Url.
      return Url.CompareTo(other.Url);
    }
  }
}
