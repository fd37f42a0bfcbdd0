/*
 * Singleton that owns two lazily created pool sets, both parented to the manager's transform.
 * CommonThumbnailPool maps a prefab resource path, derived from product type and character asset
 * type, to a GameObjectPool. That pool is built from the loaded prefab on first request.
 * DefaultThumbnailObjectPool maps a source GameObject to its own GameObjectPool. Pool sizes come
 * from master-data key values, with 1 as the fallback. An instance must be returned with the same
 * type pair or reference it was taken with, since that selects the pool.
 */
using UnityEngine;
using System.Collections.Generic;
using BridaFen.Common;
using BridaFen.MVP;

public class ItemThumbnailManager : Singleton<ItemThumbnailManager>
{
    public class CommonThumbnailPool
    {
        const string poolSizeKey = "common_thumbnail_pool_size";

        Transform transform;
        /// <summary>
        /// One pool per resource path; paths come only from GetThumbnailPath.
        /// </summary>
        Dictionary<string, GameObjectPool> itemThumbnailPool;

        public CommonThumbnailPool (Transform parentTransform)
        {
            transform = parentTransform;

            itemThumbnailPool = new Dictionary<string, GameObjectPool> ();
        }

        /// <summary>
        /// When the prefab fails to load, nothing is cached, so every later request for that path
        /// retries the load and logs again.
        /// </summary>
        GameObjectPool GetAndSaveNewObjectPoolForPath (string path)
        {
            var thumbPrefab = Resources.Load<GameObject> (path);

            if (thumbPrefab == null)
            {
                Log.Error ("Unable to load resource from path: {0}", path);
                return null;
            }

            var pool = new GameObjectPool (ThriftMasterData.KeyValue.GetIntValue (poolSizeKey, 1));
            pool.objectsContainer = transform;
            pool.sourceObject = thumbPrefab;
            pool.autoTurnOnOnReturn = false;

            itemThumbnailPool [path] = pool;

            return pool;
        }

        /// <summary>
        /// A null lookup result means no pool exists yet for this path, and one is created and
        /// stored.
        /// </summary>
        GameObjectPool GetObjectPoolForItemPath (string path)
        {
            var pool = itemThumbnailPool.TryGetValue (path);

            if (pool == null)
            {
                pool = GetAndSaveNewObjectPoolForPath (path);
            }

            return pool;
        }

        /// <summary>
        /// Only Character with BattleCommander gets the dedicated prefab. Every other pair, such as
        /// Character with Face, uses the product type's path, so the asset type does not otherwise
        /// split pools.
        /// </summary>
        string GetThumbnailPath (Const.ProductType productType, Const.CharacterAssetType charAssetType)
        {
            if (productType == Const.ProductType.Character && charAssetType == Const.CharacterAssetType.BattleCommander)
            {
                return "Common/BattleCommanderThumbnail";
            }
            else
            {
                return AssetPath.GetThumbnailPrefabPath (productType);
            }
        }

        /// <summary>
        /// Resolves the path, then the pool, creating it on first use, and takes an instance from
        /// it.
        /// </summary>
        public GameObject GetNewThumbnail (Const.ProductType productType, Const.CharacterAssetType charAssetType)
        {
            return GetObjectPoolForItemPath (GetThumbnailPath (productType, charAssetType)).Get ();
        }

        public void Return (GameObject toReturn, Const.ProductType productType, Const.CharacterAssetType charAssetType)
        {
            GetObjectPoolForItemPath (GetThumbnailPath (productType, charAssetType)).Return (toReturn);
        }
    }

    public class DefaultThumbnailObjectPool
    {
        const string poolSizeKey = "default_thumbnail_pool_size";

        Transform transform;
        /// <summary>
        /// Keyed by the source object's identity, so each distinct reference gets its own pool.
        /// </summary>
        Dictionary<GameObject, GameObjectPool> defaultThumbPool;

        public DefaultThumbnailObjectPool (Transform parentTransform)
        {
            transform = parentTransform;

            defaultThumbPool = new Dictionary<GameObject, GameObjectPool> ();
        }

        /// <summary>
        /// Unlike the common pool, no resource is loaded; the pool clones the given reference
        /// directly.
        /// </summary>
        GameObjectPool GetAndSaveNewObjectPoolForInstance (GameObject reference)
        {
            var pool = new GameObjectPool (ThriftMasterData.KeyValue.GetIntValue (poolSizeKey, 1));
            pool.objectsContainer = transform;
            pool.sourceObject = reference;
            pool.autoTurnOnOnReturn = false;

            defaultThumbPool [reference] = pool;

            return pool;
        }

        GameObjectPool GetObjectPoolForObjectReference (GameObject reference)
        {
            var pool = defaultThumbPool.TryGetValue (reference);

            if (pool == null)
            {
                pool = GetAndSaveNewObjectPoolForInstance (reference);
            }

            return pool;
        }

        public GameObject Get (GameObject reference)
        {
            return GetObjectPoolForObjectReference (reference).Get ();
        }

        public void Return (GameObject instance, GameObject reference)
        {
            GetObjectPoolForObjectReference (reference).Return (instance);
        }
    }

    CommonThumbnailPool commonThumbnailPool;
    /// <summary>
    /// Created on first access with the manager's transform as the container for pooled objects.
    /// </summary>
    public CommonThumbnailPool ThumbnailPool
    {
        get
        {
            if (commonThumbnailPool == null)
            {
                commonThumbnailPool = new CommonThumbnailPool (transform);
            }
            return commonThumbnailPool;
        }
    }

    DefaultThumbnailObjectPool defaultThumbnailObjectPool;
    public DefaultThumbnailObjectPool DefaultThumbObjectPool
    {
        get
        {
            if (defaultThumbnailObjectPool == null)
            {
                defaultThumbnailObjectPool = new DefaultThumbnailObjectPool (transform);
            }
            return defaultThumbnailObjectPool;
        }
    }
}
