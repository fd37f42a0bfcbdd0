using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the soldier prefabs of one battle unit under this object: taken from the battle's object
/// pool when it has them, loaded otherwise, and handed back on unload.
/// </summary>
public class BattleSoldierProxy : MonoBehaviour
{
    private ObjectPool objPool;
    private string assetPath;
    private List<GameObject> soldiers = new List<GameObject>();

    public void SetObjectPool(ObjectPool pool)
    {
        objPool = pool;
    }

    public void LoadSoldiers(string path, Const.Team team, Action<List<GameObject>> callback)
    {
        UnloadSoldiers();
        assetPath = path;
        if (string.IsNullOrEmpty(path) || objPool == null)
        {
            if (callback != null)
                callback(soldiers);
            return;
        }

        objPool.Get(path, soldier =>
        {
            if (soldier != null)
            {
                soldier.transform.SetParent(transform, false);
                soldier.SetActive(true);
                soldiers.Add(soldier);
            }
            if (callback != null)
                callback(soldiers);
        });
    }

    public void UnloadSoldiers()
    {
        foreach (GameObject soldier in soldiers)
        {
            if (objPool != null)
                objPool.ReturnPooledObject(assetPath, soldier);
        }
        soldiers = new List<GameObject>();
    }
}
