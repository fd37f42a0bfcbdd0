/*
 * Keeps the asset entries of one bundle in two parallel lists sorted by index key, so a path can
 * be found by binary search and the closest match then picked by score. Add inserts at the same
 * position in both lists, keeping them aligned and sorted; entries with equal keys sit side by
 * side in insertion order. Get turns a path and type into a key, finds the run of keys that start
 * with it, and scores each candidate. Serialize writes entries as ids from a map built by the
 * caller, and Deserialize resolves them with the matching id map.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace BridaFen.ABLib.Internal
{
    public class AssetEntryIndex
    {
        /// <summary>
        /// Index keys in ascending order; position i always belongs to _entries[i].
        /// </summary>
        readonly List<string> _index;
        readonly IList<AssetEntry> _entries;

        public bool verbose = false;

        public AssetEntryIndex()
        {
            _index = new List<string>();
            _entries = new List<AssetEntry>();
        }

        AssetEntryIndex(string[] index, AssetEntry[] entries)
        {
            _index = new List<string>(index);
            _entries = new List<AssetEntry>(entries);
        }

        public IEnumerable<AssetEntry> Entries
        {
            get { return _entries; }
        }

        public static AssetEntryIndex Deserialize(IDictionary<int, AssetEntry> map, BinaryReader reader)
        {
            int count = reader.ReadInt32();
            AssetEntry[] entries = new AssetEntry[count];

            for (int i = 0; i < count; i++)
            {
                // Ids are looked up in the caller's map; an id missing from it throws.
                entries[i] = map[reader.ReadInt32()];
            }

            string[] index = new string[count];
            for (int i = 0; i < count; i++)
            {
                // Keys are rebuilt from the entries, relying on the written order already being
                // sorted, as Serialize writes _entries in list order.
                index[i] = entries[i].assetKey;
            }

            return new AssetEntryIndex(index, entries);
        }

        public void Serialize(IDictionary<AssetEntry, int> map, BinaryWriter writer)
        {
            writer.Write(_entries.Count);
            foreach (var entry in _entries)
            {
                writer.Write(map[entry]);
            }
        }

        public void Add(AssetEntry entry)
        {
            var assetKey = entry.assetKey;

            var index = _index.BinarySearch(assetKey);
            var match = index >= 0;
            if (!match)
            {
                // The complement of a negative result is the insertion point that keeps the list
                // sorted.
                index = ~index;
            }

            if (match)
            {
                Trace.WriteLineIf(verbose, string.Format("Another asset with same indexKey is colliding with asset path {0}!", entry.assetPath), "ABLib:w");
                // BinarySearch may land anywhere in a run of equal keys, so step past the whole
                // run to add the new entry after all existing duplicates.
                for (;index < _index.Count; index++)
                {
                    if (!_index[index].Equals(assetKey))
                    {
                        break;
                    }
                }
            }

            _entries.Insert(index, entry);
            _index.Insert(index, assetKey);
        }

        public AssetEntry Get<T>(string assetPath)
        {
            return Get(assetPath, typeof (T));
        }

        public AssetEntry Get(string assetPath, Type type)
        {
            return Get(assetPath, type.FullName);
        }

        private static bool GetEntryMatchScore(string matchIndex, AssetEntry matchEntry, string entryKey, string assetPath, string assetType, out int score)
        {
            score = 0;

            if (!matchIndex.StartsWith(entryKey))
            {
                // Must start with entryKey, otherwise it's not the correct asset
                return false;
            }
            score += 1;

            // Scores add up: 1 for the key prefix, +1 if the stored path ends with the query, +1
            // more if it is equal, +1 for the same file name without extension, +1 for the same
            // type; 5 is the highest.
            if (matchEntry.assetPath.EndsWith(assetPath))
            {
                score += 1;
                if (matchEntry.assetPath.Equals(assetPath))
                {
                    score += 1;
                }
            }

            // If the filename matches, it should have a higher preference
            var matchFileName = Path.GetFileNameWithoutExtension(matchEntry.assetPath);
            var fileName = Path.GetFileNameWithoutExtension(assetPath);
            if (matchFileName == fileName)
            {
                score += 1;
            }

            if (matchEntry.assetType.Equals(assetType))
            {
                score += 1;
            }

            return true;
        }

        public AssetEntry Get(string assetPath, string type)
        {
            var nAssetPath = AssetEntry.NormalizeAssetPath(assetPath);
            var nAssetType = AssetEntry.NormalizeAssetType(type);

            var entryKey = AssetEntry.ConvertNormalizedAssetPathToIndexKey(nAssetPath);

            var index = _index.BinarySearch(entryKey);
            var match = index >= 0;
            if (!match)
            {
                index = ~index;
            }

            // Walk back so the scan starts at the first key that begins with entryKey, including
            // earlier duplicates of an exact match.
            for (;index > 0; index--)
            {
                if (!_index[index - 1].StartsWith(entryKey))
                {
                    break;
                }
            }

            // The scan returns the first entry scoring not below the previous one and strictly
            // above the next; at the end of the run it must beat the previous. E.g. scores 3, 5, 2
            // return the second entry. A falling score or leaving the prefix run stops it with
            // null.
            var prevScore = 0;
            for (int i = index; i < _index.Count; i++)
            {
                var matchIndex = _index[i];
                var matchEntry = _entries[i];

                int matchScore;
                if (!GetEntryMatchScore(matchIndex, matchEntry, entryKey, nAssetPath, nAssetType, out matchScore))
                {
                    break;
                }

                if (matchScore < prevScore)
                {
                    break;
                }

                if (i >= _entries.Count - 1)
                {
                    if (matchScore > prevScore)
                    {
                        return matchEntry;
                    }
                    break;
                }

                var nextMatchIndex = _index[i + 1];
                var nextMatchEntry = _entries[i + 1];
                int nextMatchScore;
                if (!GetEntryMatchScore(nextMatchIndex, nextMatchEntry, entryKey, nAssetPath, nAssetType, out nextMatchScore))
                {
                    if (matchScore > prevScore)
                    {
                        return matchEntry;
                    }
                    break;
                }

                if (matchScore > nextMatchScore)
                {
                    return matchEntry;
                }

                prevScore = matchScore;
            }

            return null;
        }
    }
}
