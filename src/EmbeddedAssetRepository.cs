/*
 * Loads objects from Unity's Resources by extensionless path, either synchronously or
 * asynchronously. Successful loads are kept in an MRU cache keyed by that path, so later requests
 * skip the load. The result, or null on failure, is passed to the callback, and a non-null result
 * is unregistered from the cache once the callback returns.
 */
using System;
using System.Collections;
using BridaFen.CacheModule;
using BridaFen.TimeModule;
using UnityEngine;
using Object = UnityEngine.Object;

public class EmbeddedAssetRepository
{
  ICache<string, Object> _cache;

  public EmbeddedAssetRepository(UnityTimeMachineDecorator timeMachine)
  {
    var cache = new MRUCache<string, Object>();
    timeMachine.Register(cache);
    _cache = cache;
    _cache.Initialize();
  }

  public IEnumerator Get(string resourcePath, bool asyncLoad, Action<Object> callback)
  {
    Object resource;
    if (_cache.GetResource(resourcePath, out resource))
    {
      _cache.RegisterResource(resource);
      Log.Info("[EmbeddedAssetRepository] Retrieved from cache: {0}", resourcePath);
    }
    else
    {
      if (asyncLoad)
      {
        var request = Resources.LoadAsync(resourcePath);
        while (!request.isDone) yield return null;
        resource = request.asset;
      }
      else
      {
        resource = Resources.Load(resourcePath);
      }

      // Failed loads are not cached, so a later request for the same path asks Resources again.
      if (resource != null)
      {
        _cache.AddResource(resourcePath, resource);
        Log.Info("[EmbeddedAssetRepository] Asset has been cached: {0}", resourcePath);
      }
    }

    callback(resource);
    if (resource != null) _cache.UnregisterResource(resource);
  }
}
