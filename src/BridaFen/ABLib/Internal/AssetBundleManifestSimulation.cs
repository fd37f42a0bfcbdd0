/*
 * Answers manifest queries from the asset entry index alone. Bundle names are the distinct
 * actualBundleName values of the entries. Every bundle reports no dependencies, a zero checksum
 * and a size of 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BridaFen.ABLib.Internal {

    public class AssetBundleManifestSimulation: IAssetBundleManifest {
        public AssetBundleManifestSimulation(IAssetEntryRepository entryRepository) {
            _entryRepository = entryRepository;
        }

        public IEnumerable<String> GetAllAssetBundles() {
            // Several entries can share one bundle, so Distinct yields each bundle name once.
            return _entryRepository.Entries.Select(e => e.actualBundleName).Distinct();
        }

        public IEnumerable<String> GetDirectDependencies(String assetBundleName) {
            return new String[0];
        }

        public DownloadModule.Checksum GetAssetBundleChecksum(String assetBundleName) {
            return (DownloadModule.Checksum)0u;
        }

        public uint GetAssetBundleSize(String assetBundleName) {
            return 1;
        }

        private readonly IAssetEntryRepository _entryRepository;
    }
}
