/*
 * Keeps one ObjectPooler per asset path and hands out inactive GameObject instances from it. Get
 * first tries the existing pooler. On a miss it loads the asset through AssetBundleManager,
 * deactivates it, creates or extends the pooler for that path, and passes the loaded object to the
 * callback. The coroutine overloads wrap the callback form and wait until it fires.
 * ReturnPooledObject puts instances back under the same path key, so callers must use the path
 * they fetched with.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ObjectPool
{
    private Dictionary<string, ObjectPooler> poolers; // Use this to control objects by path name

    public ObjectPool()
    {
        poolers = new Dictionary<string, ObjectPooler>();
    }

    public GameObject GetExisting(string path)
    {
        // A null pooler means no pool has been built for this path yet, so the caller gets null.
        ObjectPooler pooler = poolers.TryGetValue(path);
        if (pooler != null)
        {
            GameObject gameObject = pooler.GetGameObject();
            return gameObject;
        }

        return null;
    }

    /// <summary>
    /// The callback gets a pooled instance or, on a miss, the freshly loaded object itself; it gets
    /// null if loading fails.
    /// </summary>
    public void Get(string assetPath, Action<GameObject> callback)
    {
        GameObject obj = GetExisting(assetPath);
        if (obj != null)
        {
            callback(obj);
            return;
        }

        PreloadAsset(assetPath, false, 1, callback);
    }

    public void ReturnPooledObject(string assetPath, GameObject obj)
    {
        // Objects whose path has no pooler are left as they are and are not deactivated.
        ObjectPooler pooler = poolers.TryGetValue(assetPath);
        if (pooler != null)
        {
            pooler.ReturnGameObject(obj);
        }
    }

    public void PreloadAsset(string assetPath, bool destroySourceAfterInit, int numOfCopies, Action<GameObject> callback)
    {
        // Wraps the fixed count in a function that ignores the loaded asset.
        PreloadAsset(assetPath, destroySourceAfterInit, _ => numOfCopies, callback);
    }

    public void PreloadAsset(string assetPath, bool destroySourceAfterInit, Func<GameObject, int> getNumberOfCopies, Action<GameObject> callback)
    {
        AssetBundleManager.Instance.InstantiateAsset<GameObject>(assetPath, asset =>
        {        
            // Deactivating before cloning makes every copy made in Init or GetGameObject start
            // inactive too.
            asset.SetActive(false);
            
            int numOfCopies = getNumberOfCopies(asset);
            AddToPool(assetPath, asset, numOfCopies, destroySourceAfterInit);

            callback(asset);
        },
        _ =>
        {
            // Failure still calls the callback, so the waiting coroutine overload below also
            // finishes.
            callback(null);
        });
    }

    public IEnumerator PreloadAsset(string assetPath, bool destroySourceAfterInit, int numOfCopies)
    {
        return PreloadAsset(assetPath, destroySourceAfterInit, _ => numOfCopies);
    }

    public IEnumerator PreloadAsset(string assetPath, bool destroySourceAfterInit, Func<GameObject, int> getNumberOfCopies)
    {
        bool isDone = false;
        PreloadAsset(assetPath, destroySourceAfterInit, getNumberOfCopies, _ => isDone = true);
        // Polls once per frame until the callback has fired, on success or failure alike.
        while (!isDone) { yield return null; }
    }

    public IEnumerator PreloadAssets(List<string> assetPaths, bool destroySourceAfterInit, int numberOfCopies)
    {
        return PreloadAssets(assetPaths, destroySourceAfterInit, _ => numberOfCopies);
    }

    public IEnumerator PreloadAssets(List<string> assetPaths, bool destroySourceAfterInit, Func<GameObject, int> getNumberOfCopies)
    {
        // Paths load one after another, since each nested PreloadAsset is awaited before the next
        // starts.
        foreach (string path in assetPaths)
        {
            yield return PreloadAsset(path, destroySourceAfterInit, getNumberOfCopies);
        }
    }

    private void AddToPool(string path, GameObject asset, int count, bool destroySourceAfterInit)
    {
        ObjectPooler pooler;
        // For a known path only the count and source change and Init does not run again, so a pool
        // made with 3 and preloaded with 2 more reports 5 but holds the original 3 clones, and
        // later misses clone the new source.
        if (poolers.TryGetValue(path, out pooler))
        {
            pooler.InitialInstanceCount += count;
            pooler.Source = asset;
        }
        else
        {
            pooler = new ObjectPooler(asset, count, destroySourceAfterInit);
            poolers[path] = pooler;
            pooler.Init();
        }
    }

    private class ObjectPooler
    {
        public GameObject Source { get; set; }
        public int InitialInstanceCount { get; set; }

        private List<GameObject> objectList = new List<GameObject>();
        private bool destroySourceAfterInit;

        private bool isInitialized;

        public ObjectPooler(GameObject source, int initialInstanceCount, bool destroySourceAfterInit = false)
        {
            Source = source;
            InitialInstanceCount = initialInstanceCount;
            this.destroySourceAfterInit = destroySourceAfterInit;
            isInitialized = false;
        }

        public void Init()
        {
            if (isInitialized)
            {
                return;
            }

            for (var i = 0; i < InitialInstanceCount; i++)
            {
                // Clones get their index appended, so a source named Enemy yields Enemy(Clone)_0,
                // Enemy(Clone)_1 and so on.
                GameObject g = GameObject.Instantiate(Source) as GameObject;
                g.name = g.name + "_" + i;
                objectList.Add(g);
            }

            if (destroySourceAfterInit)
            {
                // Once the source is gone, GetGameObject returns null after the initial clones run
                // out.
                GameObject.DestroyImmediate(Source);
                Source = null;
            }

            isInitialized = true;
        }

        public GameObject GetGameObject()
        {
            if (objectList.Count > 0)
            {
                // Takes from the front, so the oldest queued object is handed out first.
                GameObject objGetFromQueue = objectList[0];
                objectList.RemoveAt(0);

                return objGetFromQueue;
            }
            else if (Source != null)
            {
                // Extra instances are cloned on demand and join the list only if later returned.
                GameObject newObj = GameObject.Instantiate(Source) as GameObject;
                return newObj;
            }

            return null;
        }

        public void ReturnGameObject(GameObject returnObj)
        {
            returnObj.SetActive(false);

            // After unparenting, localPosition is the world position, so the returned object sits
            // at the origin.
            returnObj.transform.SetParent(null);
            returnObj.transform.localScale = Vector3.one;
            returnObj.transform.localPosition = Vector3.zero;

            objectList.Add(returnObj);
        }
    }
}
