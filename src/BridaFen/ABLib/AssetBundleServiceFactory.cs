/*
 * Builds an asset bundle service asynchronously on a coroutine of the given MonoBehaviour and
 * reports it through a callback as (error, null) or (null, service). The two shorter Create
 * overloads only fill in defaults and forward to the full one, which starts the coroutine. The
 * coroutine loads the asset entry index, then the bundle manifest, and stops at the first error.
 * It then assembles the definition repositories and the service, and adds the service as a
 * component on the context's GameObject.
 */
using BridaFen.ABLib.Internal;
using BridaFen.CacheModule;
using BridaFen.DownloadModule;
using System;
using System.Collections;
using UnityEngine;

namespace BridaFen.ABLib {

    public static class AssetBundleServiceFactory {

        /// <summary>
        /// Shortest overload; it forwards with no definition repository override.
        /// </summary>
        public static void Create(MonoBehaviour context,
            IDownloadService downloadService,
            String baseURL,
            Checksum indexChecksum,
            Checksum manifestChecksum,
            ICache<String, IAssetBundleResource> cache,
            int maxTries,
            Action<Exception, IAssetBundleService> callback) {

            Create(
                context,
                downloadService,
                baseURL,
                indexChecksum,
                manifestChecksum,
                null,
                cache,
                maxTries,
                callback
            );
        }

        public static void Create(MonoBehaviour context,
            IDownloadService downloadService,
            String baseURL,
            Checksum indexChecksum,
            Checksum manifestChecksum,
            IAssetBundleDefinitionRepository assetBundleDefinitionRepositoryOverride,
            ICache<String, IAssetBundleResource> cache,
            int maxTries,
            Action<Exception, IAssetBundleService> callback) {

            // File names, compression flags, platform folder and simulate flag come from
            // AssetBundleLoadConfiguration.
            Create(
                context,
                downloadService,
                baseURL,
                AssetBundleLoadConfiguration.IndexFileName,
                AssetBundleLoadConfiguration.IndexFileCompressed,
                indexChecksum,
                AssetBundleLoadConfiguration.ManifestFileName,
                AssetBundleLoadConfiguration.ManifetFileCompressed,
                manifestChecksum,
                AssetBundleLoadConfiguration.PlatformFolderForAssetBundles,
                assetBundleDefinitionRepositoryOverride,
                cache,
                maxTries,
                AssetBundleLoadConfiguration.SimulateAssetBundleInEditor,
                callback
            );
        }

        public static void Create(MonoBehaviour context,
            IDownloadService downloadService,
            String baseURL,
            String indexFileName,
            bool indexCompressed,
            Checksum indexChecksum,
            String manifestFileName,
            bool manifestCompressed,
            Checksum manifestChecksum,
            String platform,
            IAssetBundleDefinitionRepository assetBundleDefinitionRepositoryOverride,
            ICache<String, IAssetBundleResource> cache,
            int maxTries,
            bool simulate,
            Action<Exception, IAssetBundleService> callback) {

            // Returns at once, and the callback runs later from the coroutine. Destroying the
            // context MonoBehaviour stops the coroutine, so no callback would arrive.
            context.StartCoroutine(CreateCoroutine(context, downloadService, baseURL, indexFileName, indexCompressed, indexChecksum, manifestFileName, manifestCompressed, manifestChecksum, platform, assetBundleDefinitionRepositoryOverride, cache, maxTries, simulate, callback));
        }

        /// <summary>
        /// Each step calls an asynchronous factory whose callback fills locals in the block, then
        /// yields one frame at a time until the done flag is set.
        /// </summary>
        private static IEnumerator CreateCoroutine(MonoBehaviour context,
            IDownloadService downloadService,
            String baseURL,
            String indexFileName,
            bool indexCompressed,
            Checksum indexChecksum,
            String manifestFileName,
            bool manifestCompressed,
            Checksum manifestChecksum,
            String platform,
            IAssetBundleDefinitionRepository assetBundleDefinitionRepositoryOverride,
            ICache<String, IAssetBundleResource> cache,
            int maxTries,
            bool simulate,
            Action<Exception, IAssetBundleService> callback) {

            //  Step 1: Create entry repository
            IAssetEntryRepository assetEntryRepository = null;
            {
                Exception error = null;
                // If the factory calls back synchronously, done is already true and the loop below
                // never yields.
                bool done = false;
                AssetEntryRepositoryFactory.Create(downloadService, baseURL, indexFileName, indexChecksum, maxTries, indexCompressed, (Exception e, IAssetEntryRepository r) => {
                    error = e;
                    assetEntryRepository = r;
                    done = true;
                });
                while (!done) {
                    yield return null;
                }
                // A failed step reports the error and ends the coroutine, so later steps never
                // run; callback is optional and may be null.
                if (error != null) {
                    if (callback != null) {
                        callback(error, null);
                    }
                    yield break;
                }
            }

            //  Step 2: Create AssetBundle manifest and repository
            IAssetBundleDefinitionRepository assetBundleDefinitionRepository = null;
            IAssetBundleManifest manifest = null;
            {
                Exception error = null;
                bool done = false;
                AssetBundleManifestFactory.Create(downloadService, baseURL, platform, manifestFileName, manifestChecksum, maxTries, manifestCompressed, (Exception e, IAssetBundleManifest m) => {
                    error = e;
                    manifest = m;
                    done = true;
                });
                while (!done) {
                    yield return null;
                }
                if (error != null) {
                    if (callback != null) {
                        callback(error, null);
                    }
                    yield break;
                }
            }
            // Only reached when the manifest loaded without error, so manifest holds the loaded
            // value here.
            var platformAssetBundleDefinitionRepository = new AssetBundleDefinitionRepository(manifest, platform);
            assetBundleDefinitionRepository = platformAssetBundleDefinitionRepository;

            //  Step 3: Assemble
            try {
                AssetDefinitionRepository assetDefinitionRepository = new AssetDefinitionRepository(assetBundleDefinitionRepository, assetEntryRepository);
                // The service is a component, so it lives and dies with the context's GameObject.
                var assetBundleService = context.gameObject.AddComponent<AssetBundleService>();
                // In simulate mode no bundle repository is built, and Setup receives null for it.
                var assetBundleRepository = (!simulate) ? new AssetBundleRepository(downloadService, cache, baseURL) : null;
                assetBundleService.Setup(assetBundleRepository, assetDefinitionRepository, simulate);
                if (callback != null) {
                    callback(null, assetBundleService);
                }
            }
            catch (Exception e) {
                if (callback != null) {
                    callback(e, null);
                }
            }
        }
    }
}
