/*
 * Keeps one GameObjectPool per rarity, created on first request from the prefab the GearsBG asset
 * maps to that rarity, and hands out and takes back background instances through it.
 */
using System.Collections.Generic;
using BridaFen.MVP;
using UnityEngine;
using ThriftMasterData;

[Inspect]
public class EquipmentBgManager : Singleton<EquipmentBgManager>
{
    private const string equipmentBgPoolSizeKey = "equipmentbg_pool_size";

    private static EquipmentBgScriptableObject _library;
    private static EquipmentBgScriptableObject Library
    {
        get
        {
            // The asset is loaded from Resources once and cached in a static field shared by all
            // instances.
            if (_library == null)
            {
                _library = Resources.Load<EquipmentBgScriptableObject>("Common/GearsBG");
            }
            return _library;
        }
    }

    private Dictionary<int, GameObjectPool> rarityBgPool = new Dictionary<int, GameObjectPool>();


    private GameObjectPool GetAndSaveNewObjectPoolForRarity(int rarityType)
    {
        var bgToBeUsed = Library.items.TryGetValue(rarityType);

        // Pool size is read from the equipmentbg_pool_size setting, and pooled objects live under
        // this manager's transform.
        var objPool = new GameObjectPool(KeyValue.GetIntValue(equipmentBgPoolSizeKey, 1));
        objPool.objectsContainer = transform;
        objPool.sourceObject = bgToBeUsed;
        objPool.autoTurnOnOnReturn = false;
        rarityBgPool[rarityType] = objPool;
        return objPool;
    }


    private GameObjectPool GetObjectPoolForRarity(int rarityType)
    {
        GameObjectPool objectPool = rarityBgPool.TryGetValue(rarityType);
        if (objectPool == null)
        {
            objectPool = GetAndSaveNewObjectPoolForRarity(rarityType);
        }
        return objectPool;
    }

    public GameObject GetAssetForRarity(int rarityType)
    {
        var objectPool = GetObjectPoolForRarity(rarityType);

        var bg = objectPool.Get();

        return bg;
    }

    public void ReturnAssetToPool(GameObject assetToReturn, int rarityType)
    {
        // The caller must pass the rarity the object was taken with, or it lands in another
        // rarity's pool.
        var objectPool = GetObjectPoolForRarity(rarityType);

        objectPool.Return(assetToReturn);
    }
}
