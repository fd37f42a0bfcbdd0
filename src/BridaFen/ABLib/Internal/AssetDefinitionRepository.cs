/*
 * Resolves an asset, either by path or by bundle, name and type, through the entry repository. It
 * then fetches the definition of the bundle named in the entry's actualBundleName and builds an
 * AssetDefinition from both. Both repositories must be given at construction and cannot be
 * replaced from outside.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace BridaFen.ABLib.Internal
{
    /// <summary>
    /// Joins an index entry to the definition of the bundle that actually holds it. Returns null
    /// when either the entry or that bundle is unknown.
    /// </summary>
    public class AssetDefinitionRepository : IAssetDefinitionRepository
    {
        public AssetDefinitionRepository(IAssetBundleDefinitionRepository definitionRepository, IAssetEntryRepository entryRepository)
        {
            if (definitionRepository == null)
            {
                throw new ArgumentNullException("definitionRepository");
            }
            if (entryRepository == null)
            {
                throw new ArgumentNullException("entryRepository");
            }

            DefinitionRepository = definitionRepository;
            EntryRepository = entryRepository;
        }

        public IAssetBundleDefinitionRepository DefinitionRepository { get; private set; }

        public IAssetEntryRepository EntryRepository { get; private set; }

        public AssetDefinition Get(string assetPath)
        {
            return Create(EntryRepository.Get(assetPath));
        }

        public AssetDefinition Get(string bundleName, string assetName, Type type)
        {
            return Create(EntryRepository.Get(bundleName, assetName, type));
        }

        /// <summary>
        /// Passes typeof(T) to the typed lookup.
        /// </summary>
        public AssetDefinition Get<T>(string bundleName, string assetName)
        {
            return Get(bundleName, assetName, typeof(T));
        }

        private AssetDefinition Create(AssetEntry entry)
        {
            if (entry == null)
            {
                return null;
            }

            // The bundle comes from the entry's actualBundleName, not from any bundle name the
            // caller passed.
            var bundle = DefinitionRepository.GetDefinition(entry.actualBundleName);
            if (bundle == null)
            {
                // A missing bundle is only traced, under the ABLib:w category, and returned as
                // null, which Fetch in the bundle service turns into an asset-not-found error.
                Trace.WriteLine(string.Format("No bundle {0} for asset {1}!", entry.actualBundleName, entry.assetPath), "ABLib:w");
                return null;
            }

            // The asset name is the file name without its extension, so an assetPath of
            // Props/Crate.prefab gives Crate.
            return new AssetDefinition(bundle, Path.GetFileNameWithoutExtension(entry.assetPath), entry.assetPath);
        }
    }
}
