/*
 * Decides whether an asset path ships inside the app, and loads such assets through Unity's
 * Resources system. A fixed list of paths defines what counts as embedded, minus any path named in
 * the master data's override table, and IsAssetEmbedded checks a path against both by exact match.
 * InstantiateAsset and PreloadAsset both strip the file extension and hand the rest to a shared
 * EmbeddedAssetRepository created in Start. Each load runs as a coroutine on this singleton and
 * returns a handle whose Cancel stops that coroutine. Results come back only through the callbacks
 * the caller passes in.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BridaFen.Common;
using ThriftMasterData;
using UnityEngine;
using BridaFen.ABLib;
using BridaFen.CacheModule;
using BridaFen.MVP;
using BridaFen.TimeModule;

public static class EmbeddedAssetData {
  /// <summary>
  /// Entries are full project paths with extension, and IsAssetEmbedded matches them exactly.
  /// Loading strips only the extension, so "Assets/AssetBundles/Item/1_ab.png" is requested from
  /// Resources as "Assets/AssetBundles/Item/1_ab". An entry listed twice is stored once in the set
  /// built from this array.
  /// </summary>
  public static readonly string[] AssetPaths = new string[] {
    "Assets/AssetBundles/Stage/List/2/a2_ab.prefab",
"Assets/AssetBundles/Battle/Soldier/11/Melee/back_ab.prefab",
"Assets/AssetBundles/Battle/Soldier/3/Cavalry/front_ab.prefab",
"Assets/AssetBundles/Battle/Soldier/3/Melee/back_ab.prefab",
"Assets/AssetBundles/Battle/Soldier/4/Melee/back_ab.prefab",
"Assets/AssetBundles/Battle/Soldier/5/Range/back_ab.prefab",
"Assets/AssetBundles/Battle/Soldier/7/Cavalry/back_ab.prefab",
"Assets/AssetBundles/Battle/Soldier/7/Cavalry/front_ab.prefab",
"Assets/AssetBundles/Battle/Soldier/7/Melee/back_ab.prefab",
"Assets/AssetBundles/Battle/Soldier/7/Melee/front_ab.prefab",
"Assets/AssetBundles/Battle/Soldier/7/Range/front_ab.prefab",
"Assets/AssetBundles/Battle/Soldier/8/Range/back_ab.prefab",
"Assets/AssetBundles/Battle/Soldier/9/Melee/back_ab.prefab",
"Assets/AssetBundles/Battle/Background/201_ab.prefab",
"Assets/AssetBundles/Battle/Effect/Attack/1001_ab.prefab",
"Assets/AssetBundles/Battle/Effect/Attack/1002_ab.prefab",
"Assets/AssetBundles/Battle/Effect/Attack/1003_ab.prefab",
"Assets/AssetBundles/Battle/Effect/Attack/1004_ab.prefab",
"Assets/AssetBundles/Battle/Effect/Attack/1005_ab.prefab",
"Assets/AssetBundles/Battle/Effect/Attack/1006_ab.prefab",
"Assets/AssetBundles/Battle/Effect/Attack/1007_ab.prefab",
"Assets/AssetBundles/Battle/Effect/Attack/1009_ab.prefab",
"Assets/AssetBundles/Battle/Effect/Attack/1010_ab.prefab",
"Assets/AssetBundles/Battle/Effect/Attack/1011_ab.prefab",
"Assets/AssetBundles/Battle/Effect/Attack/1012_ab.prefab",
"Assets/AssetBundles/Battle/Effect/Attack/1013_ab.prefab",
"Assets/AssetBundles/Battle/Effect/Attack/1014_ab.prefab",
"Assets/AssetBundles/Battle/Effect/Attack/1015_ab.prefab",
"Assets/AssetBundles/Battle/Effect/Attack/1016_ab.prefab",
"Assets/AssetBundles/Battle/Effect/Attack/1017_ab.prefab",
"Assets/AssetBundles/Battle/Effect/Attack/1018_ab.prefab",
"Assets/AssetBundles/Battle/Effect/Attack/1019_ab.prefab",
"Assets/AssetBundles/Battle/Effect/Attack/1020_ab.prefab",
"Assets/AssetBundles/Battle/Effect/Attack/1021_ab.prefab",
"Assets/AssetBundles/Battle/Effect/Attack/1022_ab.prefab",
"Assets/AssetBundles/Battle/Effect/Attack/1023_ab.prefab",
"Assets/AssetBundles/Battle/Effect/Attack/1024_ab.prefab",
"Assets/AssetBundles/Battle/Effect/Attack/1025_ab.prefab",
"Assets/AssetBundles/Battle/Effect/Attack/1026_ab.prefab",
"Assets/AssetBundles/Battle/Effect/Attack/1027_ab.prefab",
"Assets/AssetBundles/Battle/Effect/Attack/1028_ab.prefab",
"Assets/AssetBundles/Battle/Effect/Attack/1029_ab.prefab",
"Assets/AssetBundles/Battle/Effect/Attack/1030_ab.prefab",
"Assets/AssetBundles/Battle/Effect/Attack/1031_ab.prefab",
"Assets/AssetBundles/Battle/Effect/Damage/1001_ab.prefab",
"Assets/AssetBundles/Battle/Effect/Damage/1002_ab.prefab",
"Assets/AssetBundles/Battle/Effect/Damage/1003_ab.prefab",
"Assets/AssetBundles/Battle/Effect/Damage/1004_ab.prefab",
"Assets/AssetBundles/Battle/Effect/Damage/1005_ab.prefab",
"Assets/AssetBundles/Battle/Effect/Damage/1006_ab.prefab",
"Assets/AssetBundles/Battle/Effect/Damage/1007_ab.prefab",
"Assets/AssetBundles/Battle/Effect/Damage/1009_ab.prefab",
"Assets/AssetBundles/Battle/Effect/Damage/1010_ab.prefab",
"Assets/AssetBundles/Battle/Effect/Damage/1011_ab.prefab",
"Assets/AssetBundles/Battle/Effect/Damage/1012_ab.prefab",
"Assets/AssetBundles/Battle/Effect/Damage/1013_ab.prefab",
"Assets/AssetBundles/Battle/Effect/Damage/1014_ab.prefab",
"Assets/AssetBundles/Battle/Effect/Damage/1015_ab.prefab",
"Assets/AssetBundles/Battle/Effect/Damage/1016_ab.prefab",
"Assets/AssetBundles/Battle/Effect/Damage/1017_ab.prefab",
"Assets/AssetBundles/Battle/Effect/Damage/1018_ab.prefab",
"Assets/AssetBundles/Battle/Effect/Damage/1019_ab.prefab",
"Assets/AssetBundles/Battle/Effect/Damage/1020_ab.prefab",
"Assets/AssetBundles/Battle/Effect/Damage/1021_ab.prefab",
"Assets/AssetBundles/Battle/Effect/Damage/1022_ab.prefab",
"Assets/AssetBundles/Battle/Effect/Damage/1023_ab.prefab",
"Assets/AssetBundles/Battle/Effect/Damage/1024_ab.prefab",
"Assets/AssetBundles/Battle/Effect/Damage/1025_ab.prefab",
"Assets/AssetBundles/Battle/Effect/Damage/1026_ab.prefab",
"Assets/AssetBundles/Battle/Effect/Damage/1027_ab.prefab",
"Assets/AssetBundles/Battle/Effect/Damage/1028_ab.prefab",
"Assets/AssetBundles/Battle/Effect/Damage/1029_ab.prefab",
"Assets/AssetBundles/Battle/Effect/Damage/1030_ab.prefab",
"Assets/AssetBundles/Battle/Effect/Damage/1031_ab.prefab",
"Assets/AssetBundles/Gacha/Detail/gachaDetailsTest_ab.prefab",
"Assets/AssetBundles/Gacha/Detail/loopCellTemplate_ab.prefab",
"Assets/AssetBundles/Gacha/Layout/basic/layout_ab.prefab",
"Assets/AssetBundles/Gacha/Layout/featured/layout_ab.prefab",
"Assets/AssetBundles/Gacha/Layout/premium/layout_ab.prefab",
"Assets/AssetBundles/Gacha/List/1/listCell_ab.prefab",
"Assets/AssetBundles/Gacha/List/2/listCell_ab.prefab",
"Assets/AssetBundles/Gacha/List/3/listCell_ab.prefab",
"Assets/AssetBundles/Shared/UIBackground/Gacha/1/bg_ab.prefab",
"Assets/AssetBundles/Shared/UIBackground/Gacha/2/bg_ab.prefab",
"Assets/AssetBundles/Shared/UIBackground/Gacha/1/bg_ab.prefab",
"Assets/AssetBundles/Shared/UIBackground/Gacha/2/bg_ab.prefab",
"Assets/AssetBundles/Shared/UIBackground/Race/1/bg_ab.prefab",
"Assets/AssetBundles/Shared/UIBackground/Race/10/bg_ab.prefab",
"Assets/AssetBundles/Shared/UIBackground/Race/11/bg_ab.prefab",
"Assets/AssetBundles/Shared/UIBackground/Race/2/bg_ab.prefab",
"Assets/AssetBundles/Shared/UIBackground/Race/3/bg_ab.prefab",
"Assets/AssetBundles/Shared/UIBackground/Race/4/bg_ab.prefab",
"Assets/AssetBundles/Shared/UIBackground/Race/5/bg_ab.prefab",
"Assets/AssetBundles/Shared/UIBackground/Race/6/bg_ab.prefab",
"Assets/AssetBundles/Shared/UIBackground/Race/7/bg_ab.prefab",
"Assets/AssetBundles/Shared/UIBackground/Race/8/bg_ab.prefab",
"Assets/AssetBundles/Shared/UIBackground/Race/9/bg_ab.prefab",
"Assets/AssetBundles/Shared/UIBackground/System/1/bg_ab.prefab",
"Assets/AssetBundles/Shared/UIBackground/System/2/bg_ab.prefab",
"Assets/AssetBundles/Region/List/10/cell_available_ab.prefab",
"Assets/AssetBundles/Region/List/10/cell_current_ab.prefab",
"Assets/AssetBundles/Region/List/11/cell_available_ab.prefab",
"Assets/AssetBundles/Region/List/11/cell_current_ab.prefab",
"Assets/AssetBundles/Region/List/2/cell_available_ab.prefab",
"Assets/AssetBundles/Region/List/2/cell_current_ab.prefab",
"Assets/AssetBundles/Region/List/3/cell_available_ab.prefab",
"Assets/AssetBundles/Region/List/3/cell_current_ab.prefab",
"Assets/AssetBundles/Region/List/4/cell_available_ab.prefab",
"Assets/AssetBundles/Region/List/4/cell_current_ab.prefab",
"Assets/AssetBundles/Region/List/5/cell_available_ab.prefab",
"Assets/AssetBundles/Region/List/5/cell_current_ab.prefab",
"Assets/AssetBundles/Region/List/6/cell_available_ab.prefab",
"Assets/AssetBundles/Region/List/6/cell_current_ab.prefab",
"Assets/AssetBundles/Region/List/7/cell_available_ab.prefab",
"Assets/AssetBundles/Region/List/7/cell_current_ab.prefab",
"Assets/AssetBundles/Region/List/8/cell_available_ab.prefab",
"Assets/AssetBundles/Region/List/8/cell_current_ab.prefab",
"Assets/AssetBundles/Region/List/9/cell_available_ab.prefab",
"Assets/AssetBundles/Region/List/9/cell_current_ab.prefab",
"Assets/AssetBundles/Currency/1_ab.png",
"Assets/AssetBundles/Item/1_ab.png",
"Assets/AssetBundles/Guidance/10_ab.png",
"Assets/AssetBundles/Guidance/1_ab.png",
"Assets/AssetBundles/Guidance/2_ab.png",
"Assets/AssetBundles/Guidance/3_ab.png",
"Assets/AssetBundles/Guidance/4_ab.png",
"Assets/AssetBundles/Guidance/5_ab.png",
"Assets/AssetBundles/Guidance/6_ab.png",
"Assets/AssetBundles/Guidance/7_ab.png",
"Assets/AssetBundles/Guidance/8_ab.png",
"Assets/AssetBundles/Guidance/9_ab.png",
"Assets/AssetBundles/Characters/132022/face_ab.png",
"Assets/AssetBundles/Characters/132022/full_ab.prefab",
"Assets/AssetBundles/Characters/132022/portrait_ab.png",
"Assets/AssetBundles/Characters/132023/face_ab.png",
"Assets/AssetBundles/Characters/132023/full_ab.prefab",
"Assets/AssetBundles/Characters/132023/portrait_ab.png",
"Assets/AssetBundles/Characters/142020/face_ab.png",
"Assets/AssetBundles/Characters/142020/full_ab.prefab",
"Assets/AssetBundles/Characters/142020/portrait_ab.png",
"Assets/AssetBundles/Characters/131029/face_ab.png",
"Assets/AssetBundles/Characters/131029/full_ab.prefab",
"Assets/AssetBundles/Characters/131029/portrait_ab.png",
"Assets/AssetBundles/Characters/131052/face_ab.png",
"Assets/AssetBundles/Characters/131052/full_ab.prefab",
"Assets/AssetBundles/Characters/131052/portrait_ab.png",
"Assets/AssetBundles/Characters/142015/face_ab.png",
"Assets/AssetBundles/Characters/142015/full_ab.prefab",
"Assets/AssetBundles/Characters/142015/portrait_ab.png",
"Assets/AssetBundles/Characters/152004/face_ab.png",
"Assets/AssetBundles/Characters/152004/full_ab.prefab",
"Assets/AssetBundles/Characters/152004/portrait_ab.png",
"Assets/AssetBundles/Characters/152015/face_ab.png",
"Assets/AssetBundles/Characters/152015/full_ab.prefab",
"Assets/AssetBundles/Characters/152015/portrait_ab.png",
"Assets/AssetBundles/Characters/100073/face_ab.png",
"Assets/AssetBundles/Characters/100073/full_ab.prefab",
"Assets/AssetBundles/Characters/100073/portrait_ab.png",
"Assets/AssetBundles/Characters/100072/face_ab.png",
"Assets/AssetBundles/Characters/100072/full_ab.prefab",
"Assets/AssetBundles/Characters/100072/portrait_ab.png",
"Assets/AssetBundles/Characters/100074/face_ab.png",
"Assets/AssetBundles/Characters/100074/full_ab.prefab",
"Assets/AssetBundles/Characters/100074/portrait_ab.png",
"Assets/AssetBundles/Characters/100034/face_ab.png",
"Assets/AssetBundles/Characters/100034/full_ab.prefab",
"Assets/AssetBundles/Characters/100034/portrait_ab.png",
"Assets/AssetBundles/Characters/152001/face_ab.png",
"Assets/AssetBundles/Characters/152001/full_ab.prefab",
"Assets/AssetBundles/Characters/152001/portrait_ab.png",
"Assets/AssetBundles/Characters/152071/face_ab.png",
"Assets/AssetBundles/Characters/152071/full_ab.prefab",
"Assets/AssetBundles/Characters/152071/portrait_ab.png",
"Assets/AssetBundles/Characters/152085/face_ab.png",
"Assets/AssetBundles/Characters/152085/full_ab.prefab",
"Assets/AssetBundles/Characters/152085/portrait_ab.png",
"Assets/AssetBundles/Characters/162009/face_ab.png",
"Assets/AssetBundles/Characters/162009/full_ab.prefab",
"Assets/AssetBundles/Characters/162009/portrait_ab.png",
"Assets/AssetBundles/Characters/163036/face_ab.png",
"Assets/AssetBundles/Characters/163036/full_ab.prefab",
"Assets/AssetBundles/Characters/163036/portrait_ab.png",
"Assets/AssetBundles/Banners/FriendInviteBanner_ab.prefab",
"Assets/AssetBundles/Research/energy_ab.png",
"Assets/AssetBundles/Research/gold_ab.png",
"Assets/AssetBundles/Research/hpup_ab.png",
"Assets/AssetBundles/Research/tacticunlock_ab.png",
"Assets/AssetBundles/Research/tacticup_ab.png",
"Assets/AssetBundles/Research/tpup_ab.png",
"Assets/AssetBundles/Research/wisup_ab.png",
"Assets/AssetBundles/Research/allstats_ab.png",
"Assets/AssetBundles/Research/atkup_ab.png",
"Assets/AssetBundles/Research/be_ab.png",
"Assets/AssetBundles/Research/captureup_ab.png",
"Assets/AssetBundles/Research/defup_ab.png",
"Assets/AssetBundles/Battle/Effect/Attack/1049_ab.prefab"
  };
}

public class EmbeddedAssetManager : Singleton<EmbeddedAssetManager>
{
  HashSet<string> _paths;
  /// <summary>
  /// Built on first access by copying AssetPaths into a set and then reused, which gives
  /// constant-time lookups instead of a scan of the array each call.
  /// </summary>
  HashSet<string> Paths
  {
    get
    {
      if (_paths == null)
      {
        _paths = new HashSet<string>();
        foreach (var path in EmbeddedAssetData.AssetPaths)
          _paths.Add(path);
      }
      return _paths;
    }
  }

  HashSet<string> _overrides;
  /// <summary>
  /// Filled once, on first access, from the Path of each EmbeddedAssetOverride entry in the master
  /// data. Whatever the master data holds at that moment is kept for the life of this object and
  /// never rebuilt, so the master data must be reachable through SuperNovaModelManager by the first
  /// IsAssetEmbedded call.
  /// </summary>
  HashSet<string> Overrides
  {
    get
    {
      if (_overrides == null)
      {
        _overrides = new HashSet<string>();
        foreach (var over in SuperNovaModelManager.Instance.Get<MasterData>().EmbeddedAssetOverride)
          _overrides.Add(over.Path);
      }
      return _overrides;
    }
  }

  /// <summary>
  /// Returns true only when the path is in the built-in list and no override names it. Both sets
  /// use the default string comparer, so the match is ordinal, case-sensitive and includes the
  /// extension: "Assets/AssetBundles/Guidance/1_ab.png" can match, while
  /// "Assets/AssetBundles/Guidance/1_ab" cannot. A null path yields false.
  /// </summary>
  public bool IsAssetEmbedded(string path)
  {
    return Paths.Contains(path) && !Overrides.Contains(path);
  }

  /// <summary>
  /// Creates the repository and the time component its cache is registered with. _repo is assigned
  /// only here, so InstantiateAsset and PreloadAsset must not be started before Unity has run Start
  /// on this object.
  /// </summary>
  void Start()
  {
    // The component is added to the singleton's own GameObject, so it is destroyed together with
    // this manager.
    var timeMachine = Instance.gameObject.AddComponent<UnityTimeMachineDecorator>();
    _repo = new EmbeddedAssetRepository(timeMachine);
  }

  private EmbeddedAssetRepository _repo;

  /// <summary>
  /// Starts the load on this MonoBehaviour and wraps the resulting Coroutine so the caller can stop
  /// it. The loaded object arrives through onSuccess or onError, never through the return value.
  /// </summary>
  public ICancelableOperation InstantiateAsset<T>(string path, Action<T> onSuccess, Action onError) where T : UnityEngine.Object
  {
    return new CancelableCoroutine(StartCoroutine(InstantiateAssetCoroutine(path, onSuccess, onError)));
  }

  IEnumerator InstantiateAssetCoroutine<T>(string path, Action<T> onSuccess, Action onError) where T : UnityEngine.Object
  {
    // Resources paths take no extension, so ".../portrait_ab.png" is requested as
    // ".../portrait_ab".
    var resourcePath = RemoveExtension(path);
    // false selects a synchronous Resources.Load inside the repository, unless the object is
    // already cached, in which case the cached object is reused.
    yield return _repo.Get(resourcePath, false, asset =>
      {
        // A null asset means Resources found nothing at that path or the load failed. onError is
        // optional and is skipped when null.
        if (asset == null)
        {
          Log.Info("[EmbeddedAssetManager] Asset failed to load: {0}", path);
          if (onError != null) onError();
          return;
        }

        Log.Info("[EmbeddedAssetManager] Asset successfully loaded: {0}", path);
        // The helper below converts the asset to T. If the asset is not a T, the result is null
        // rather than an exception, and onSuccess still runs with that null.
        onSuccess(InstantiateAsset<T>(asset));
      });
  }

  /// <summary>
  /// A Texture2D is returned as the very object the cache holds, so every caller shares one
  /// instance. Anything else, such as a prefab, is cloned with Object.Instantiate, so each caller
  /// gets its own copy. For example, a prefab requested as GameObject yields a new scene object on
  /// each call, while a Texture2D yields the same object each time.
  /// </summary>
  T InstantiateAsset<T>(UnityEngine.Object asset) where T : UnityEngine.Object
  {
    if (asset is Texture2D) return asset as T;
    return Instantiate(asset) as T;
  }

  /// <summary>
  /// Loads without instantiating, so that a later InstantiateAsset for the same path finds the
  /// object in the repository's cache. The callback receives null on success, or an Exception
  /// naming the path on failure. It is invoked unconditionally, so it must not be null.
  /// </summary>
  public ICancelableOperation PreloadAsset(string path, Action<Exception> callback)
  {
    return new CancelableCoroutine(StartCoroutine(PreloadAssetCoroutine(path, callback)));
  }

  IEnumerator PreloadAssetCoroutine(string path, Action<Exception> callback)
  {
    var resourcePath = RemoveExtension(path);
    // true selects Resources.LoadAsync, which the repository polls once per frame until it is
    // done, so this coroutine can span several frames.
    yield return _repo.Get(resourcePath, true, asset =>
      {
        if (asset == null)
        {
          var msg = string.Format("[EmbeddedAssetManager] Asset failed to preload: {0}", path);
          callback(new Exception(msg));
          return;
        }

        Log.Info("[EmbeddedAssetManager] Asset successfully preloaded: {0}", path);
        callback(null);
      });
  }

  /// <summary>
  /// Drops everything from the last '.' onward, so "Assets/AssetBundles/Research/gold_ab.png" gives
  /// "Assets/AssetBundles/Research/gold_ab". A path with no dot is returned unchanged, and null or
  /// empty is passed straight through. The search covers the whole string, so when the only dot
  /// sits in a folder name, the path is cut there.
  /// </summary>
  string RemoveExtension(string path)
  {
    if (string.IsNullOrEmpty(path)) return path;
    var index = path.LastIndexOf('.');
    return (index >= 0) ? path.Substring(0, index) : path;
  }

  /// <summary>
  /// Lets callers stop a running load through ICancelableOperation without holding a reference to
  /// the MonoBehaviour. The private parameterless constructor leaves only the constructor that
  /// takes a Coroutine.
  /// </summary>
  class CancelableCoroutine : ICancelableOperation
  {
    private Coroutine _coroutine;
    private CancelableCoroutine() { }
    public CancelableCoroutine(Coroutine coroutine)
    {
      _coroutine = coroutine;
    }
    public void Cancel()
    {
      // Stops the coroutine on the singleton, because InstantiateAsset and PreloadAsset started it
      // there. In Unity, a Coroutine can only be stopped by the behaviour that started it.
      Instance.StopCoroutine(_coroutine);
    }
  }
}
