/*
 * Holds every asset entry twice: once by asset path, and once in a per-bundle index under the
 * bundle it is expected in and, when different, the bundle it actually sits in. Add fills both;
 * Get looks up either by normalized path or by normalized bundle name plus asset name and type.
 * Serialize writes the entries reachable from the bundle indexes once each, then each bundle's
 * index as positions into that list; Deserialize reads the same layout and rebuilds the path map
 * from the loaded entries.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace BridaFen.ABLib.Internal
{
    public class AssetEntryRepository : IAssetEntryRepository
    {
        /// <summary>
        /// Asset path to entry; a later Add for the same path replaces the earlier entry here.
        /// </summary>
        readonly IDictionary<string, AssetEntry> _assetIndex;
        readonly IDictionary<string, AssetEntryIndex> _bundleAssetIndex;

        public bool verbose = false;

        public AssetEntryRepository()
        {
            _assetIndex = new Dictionary<string, AssetEntry>();
            _bundleAssetIndex = new Dictionary<string, AssetEntryIndex>();
        }

        AssetEntryRepository(
            IDictionary<string, AssetEntry> assetIndex,
            IDictionary<string, AssetEntryIndex> bundleAssetIndex)
        {
            _assetIndex = assetIndex;
            _bundleAssetIndex = bundleAssetIndex;
        }

        public IEnumerable<AssetEntry> Entries
        {
            get { return _assetIndex.Values; }
        }

        public void Serialize(BinaryWriter writer)
        {
            // Gathers the entries of all bundle indexes into one set, so an entry listed under two
            // bundles is written once, as AssetEntry's own equality decides.
            var assets = _bundleAssetIndex.Values
                .Aggregate(new HashSet<AssetEntry>(), (aggregate, index) =>
                {
                    aggregate.UnionWith(index.Entries);
                    return aggregate;
                });

            writer.Write(assets.Count);
            foreach (AssetEntry entry in assets)
            {
                entry.Serialize(writer);
            }

            // Ids are positions in the set's enumeration; the set is not changed between the write
            // loop and this, so each id matches the entry's place in the stream.
            var assetMap = assets
                .Select((e, i) => new {entry = e, id = i})
                .ToDictionary(pair => pair.entry, pair => pair.id);

            writer.Write(_bundleAssetIndex.Count);
            foreach (var pair in _bundleAssetIndex)
            {
                writer.Write(pair.Key);
                pair.Value.Serialize(assetMap, writer);
            }
        }

        public static AssetEntryRepository Deserialize(BinaryReader reader)
        {
            int assetCount = reader.ReadInt32();
            AssetEntry[] assets = new AssetEntry[assetCount];
            for (int i = 0; i < assetCount; i++)
            {
                assets[i] = AssetEntry.Deserialize(reader);
            }

            // Rebuilt by assetPath. A later written entry for the same path replaces an earlier one.
            var assetBundle = new Dictionary<string, AssetEntry>();
            foreach (AssetEntry e in assets) assetBundle[e.assetPath] = e;
            // Maps each position back to its entry, the inverse of the map Serialize built, so
            // bundle indexes can resolve their ids.
            var assetIndex =
                assets.Select((e, i) => new { id = i, entry = e })
                .ToDictionary(pair => pair.id, pair => pair.entry);

            var bundleAssetIndex = new Dictionary<string, AssetEntryIndex>();
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                string bundle = reader.ReadString();
                AssetEntryIndex index = AssetEntryIndex.Deserialize(assetIndex, reader);
                bundleAssetIndex[bundle] = index;
            }

            return new AssetEntryRepository(assetBundle, bundleAssetIndex);
        }

        public void Add(AssetEntry entry)
        {
            AssetEntry previous;
            // An entry already stored under this path is only traced; it is replaced in the path
            // map but stays in the bundle indexes it was appended to.
            if (_assetIndex.TryGetValue(entry.assetPath, out previous))
            {
                Trace.WriteLineIf(verbose, string.Format("Entry {0} is overriding entry {1} for assetPath: {2}!", entry, previous, entry.assetPath), "ABLib:w");
            }
            _assetIndex[entry.assetPath] = entry;

            Append(entry.expectedBundleName, entry);

            // An entry whose actual bundle differs from its expected one is indexed under both, so
            // lookups by either bundle name find it.
            if (entry.expectedBundleName != entry.actualBundleName)
            {
                Append(entry.actualBundleName, entry);
            }
        }

        private void Append(string bundleName, AssetEntry entry)
        {
            AssetEntryIndex index;
            if (!_bundleAssetIndex.TryGetValue(bundleName, out index))
            {
                index = new AssetEntryIndex();
                _bundleAssetIndex[bundleName] = index;
            }
            index.Add(entry);
        }

        public AssetEntry Get(string assetPath)
        {
            AssetEntry entry;
            if (!_assetIndex.TryGetValue(AssetEntry.NormalizeAssetPath(assetPath), out entry))
            {
                // Logged whether or not verbose is set, and the caller gets null.
                Trace.WriteLine(string.Format("Unable to find asset entry at assetPath: {0}", assetPath), "ABLib:w");
                return null;
            }

            return entry;
        }

        public AssetEntry Get<T>(string bundleName, string assetName)
        {
            return Get(bundleName, assetName, typeof (T));
        }

        public AssetEntry Get(string bundleName, string assetName, System.Type assetType)
        {
            AssetEntryIndex assetIndex;
            // Bundle names are normalized before lookup; a missing bundle logs and returns null.
            if (!_bundleAssetIndex.TryGetValue(AssetEntry.NormalizeAssetBundleName(bundleName), out assetIndex))
            {
                Trace.WriteLine(string.Format("Unable to find bundle index for bundleName: {0}, normalizedBundleName: {1}", bundleName, AssetEntry.NormalizeAssetBundleName(bundleName)), "ABLib:w");
                return null;
            }

            var entry = assetIndex.Get(assetName, assetType);

            if (entry == null)
            {
                Trace.WriteLine(string.Format("Unable to find asset entry for asset bundle: {0}, asset: {1}, assetType: {2}!", bundleName, assetName, assetType.FullName), "ABLib:w");
            }

            return entry;
        }
    }
}
