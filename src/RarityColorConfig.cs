/*
 * An asset that maps a rarity index to display colors and rebuilds its lookup dictionary from the
 * serialized list after each deserialization.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu]
public class RarityColorConfig : ScriptableObject, ISerializationCallbackReceiver {
    [System.Serializable]
    public class Item {
        public int Index;
        public Color NameTextColor;
    }

    [SerializeField]
    private Item[] configsList;

    public Dictionary<int, Item> configsDict;

    public void OnBeforeSerialize() {
    }

    public void OnAfterDeserialize() {
        if (configsDict == null) {
            configsDict = new Dictionary<int, Item>();
        }

        configsDict.Clear();
        for (int i = 0, count = configsList.Length; i < count; ++i) {
            var item = configsList[i];
			// Assigning through the indexer means a duplicate Index keeps the last entry instead
			// of throwing.
			configsDict[item.Index] = item;
        }
    }
}
