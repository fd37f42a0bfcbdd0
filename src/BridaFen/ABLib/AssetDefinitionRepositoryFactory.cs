/*
 * Builds the internal AssetDefinitionRepository from bundle definitions and asset entries,
 * exposing it only through its interface.
 */
using BridaFen.ABLib.Internal;

namespace BridaFen.ABLib {
    public static class AssetDefinitionRepositoryFactory {

        public static IAssetDefinitionRepository Create(IAssetBundleDefinitionRepository definitionRepository, IAssetEntryRepository entryRepository) {
            return new AssetDefinitionRepository(definitionRepository, entryRepository);
        }
    }
}
