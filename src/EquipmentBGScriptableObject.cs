/*
 * Stores a rarity-to-prefab map in a form Unity can serialize: before serialization the dictionary
 * is copied into the parallel keys and values lists, and after deserialization it is rebuilt from
 * them.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Script for object per rarity configuration 
/// </summary>
[CreateAssetMenu(fileName = "GearsBG", menuName = "BridaFen/BB2/ScriptableObjects/Object per Rarity Config", order = 1)]
public class EquipmentBgScriptableObject : ScriptableObject, ISerializationCallbackReceiver
{
    public List<int> keys = null;

    public List<GameObject> values = null;

    public Dictionary<int, GameObject> items = null;

    #region ISerializationCallbackReceiver implementation
    void ISerializationCallbackReceiver.OnBeforeSerialize()
    {
        // A null or empty dictionary leaves the lists as they were.
        if (items == null || items.Count == 0)
            return;
        keys = new List<int>();
        values = new List<GameObject>();
        foreach (var x in items)
        {
            keys.Add(x.Key);
            values.Add(x.Value);
        }
    }
    void ISerializationCallbackReceiver.OnAfterDeserialize()
    {
        if (keys == null || keys.Count == 0)
            return;
        items = new Dictionary<int, GameObject>();
        for (int i = 0, cnt = keys.Count; i < cnt; i++)
        {
            // Pairs entries by index; a repeated key makes Add throw.
            items.Add(keys[i], values[i]);
        }
    }
    #endregion
}
