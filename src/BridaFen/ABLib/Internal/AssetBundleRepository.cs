/*
 * Hands out disposable references to asset bundles, downloading a bundle and, recursively, its
 * dependencies when the cache lacks it. Get checks the cache first. On a miss, it fetches every
 * dependency through the same path, creates and starts a download request that is given the
 * dependencies' unfinished requests, and adds the new resource to the cache. Disposing a reference
 * lowers its priority and unregisters it with the cache. Top-level references are also tracked so
 * Clear can dispose them. When the cache returns a resource, HandleReturn cancels its download,
 * disposes it and releases its dependencies.
 */
using BridaFen.CacheModule;
using BridaFen.DownloadModule;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace BridaFen.ABLib.Internal {

    [Inspect]
    public class AssetBundleRepository : IAssetBundleRepository {
        public bool verbose = false;

        [Inspect]
        private readonly IDownloadService _downloadService;
        [Inspect]
        private readonly ICache<string, IAssetBundleResource> _cache;
        /// <summary>
        /// Holds baseURL with two slots, filled with platform and bundle name. For example, baseURL
        /// "cdn/ab" gives "cdn/ab/{0}/{1}", and later "cdn/ab/Android/ui".
        /// </summary>
        private readonly String _urlFormat;
        /// <summary>
        /// References handed to outside callers through the public Get; Clear disposes these.
        /// </summary>
        private readonly LinkedList<AssetBundleReference> _roots;

        public AssetBundleRepository(IDownloadService downloadService, ICache<String, IAssetBundleResource> cache, String baseURL) {
            if (downloadService == null) {
                throw new ArgumentNullException("downloadService");
            }
            if (cache == null) {
                throw new ArgumentNullException("cache");
            }
            if (baseURL == null) {
                throw new ArgumentNullException("baseURL");
            }

            _downloadService = downloadService;
            _cache = cache;
            // The cache calls HandleReturn whenever it gives a resource back.
            _cache.Initialize(HandleReturn);

            // Doubled braces survive this Format call as literal slots for the later one in
            // AddResource.
            _urlFormat = String.Format("{0}/{{0}}/{{1}}", baseURL);

            _roots = new LinkedList<AssetBundleReference>();
        }

        public event Action<AssetBundleDefinition> AssetBundleAdded;

        public event Action<AssetBundleDefinition> AssetBundleReturned;

        public IAssetBundleReference Get(AssetBundleDefinition bundle,
            AssetBundlePriorityType priority = AssetBundlePriorityType.Medium) {

            return Get(null, bundle, priority);
        }

        private IAssetBundleReference Get(AssetBundleDefinition parentBundle, AssetBundleDefinition bundle,
            AssetBundlePriorityType priority = AssetBundlePriorityType.Medium) {
            IAssetBundleResource resource;

            // On a hit, the existing resource gets a priority raise and one more registration, and
            // its dependencies are not fetched again.
            if (_cache.GetResource(bundle.name, out resource)) {
                Trace.WriteLineIf(verbose, String.Format("Resource {0} found in cache (dependency of {1})!", bundle.name, parentBundle == null ? "(null)" : parentBundle.name), "ABLib:d");

                // The cache only receives AssetBundleResource instances created by AddResource.
                var resourceImpl = resource as AssetBundleResource;
                resourceImpl.IncreasePriority(priority);

                _cache.RegisterResource(resourceImpl);
            }
            else {
                Trace.WriteLineIf(verbose, String.Format("Resource {0} missing from cache (dependency of {1})!", bundle.name, parentBundle == null ? "(null)" : parentBundle.name), "ABLib:d");

                var resources = new List<IAssetBundleResource>();

                // On a miss, dependencies are resolved recursively before the bundle itself, so
                // their requests exist when this bundle's request starts.
                var dependencies = FetchDependencies(bundle, priority);
                // Each dependency gets a registration owned by this resource, released in
                // HandleReturn. Disposing the temporary reference then drops the registration Get
                // took, leaving exactly one per dependency.
                foreach (IAssetBundleReference dep in dependencies) {
                    var depResource = dep.Resource;
                    _cache.RegisterResource(depResource);
                    resources.Add(depResource);
                    dep.Dispose();
                }

                resource = AddResource(bundle, priority, resources);
            }

            var result = new AssetBundleReference(resource);

            // Dependency references are only used inside this class, so disposing them just lowers
            // priority and unregisters.
            if (parentBundle != null) {
                result.disposeAction = r => {
                    r.Resource.DecreasePriority(priority);

                    _cache.UnregisterResource(r.Resource);
                };
            }
            else {
                // If a root reference is disposed while its download is unfinished or failed, the
                // resource is also dropped from the cache, so a later Get starts a fresh download.
                result.disposeAction = r => {
                    r.Resource.DecreasePriority(priority);

                    _roots.Remove(r);
                    
                    _cache.UnregisterResource(r.Resource);
                    if (!r.Resource.IsCompleted || r.Resource.Error != null) {
                        _cache.TryRemoveResource(r.Resource);
                    }
                };
                _roots.AddLast(result);
            }

            return result;
        }

        private IEnumerable<IAssetBundleReference> FetchDependencies(AssetBundleDefinition bundle,
        AssetBundlePriorityType priority) {
            // The lazy Select is copied here so every recursive Get runs inside the try, and a
            // failure can undo the ones already taken.
            var sequence = new LinkedList<IAssetBundleReference>();
            try {
                IEnumerable<IAssetBundleReference> dependencies = bundle.dependencies.Select(d => Get(bundle, d, priority));
                foreach (var dep in dependencies) {
                    sequence.AddLast(dep);
                }
            }
            catch (Exception e) {
                // Disposing already acquired references undoes their registrations before
                // rethrowing. A failure during rollback wraps the original error.
                Trace.WriteLine(String.Format("Something went wrong fetching {0} dependencies: {1}", bundle, e), "ABLib:e");
                try {
                    foreach (var s in sequence) {
                        s.Dispose();
                    }
                }
                catch (Exception re) {
                    e = new Exception(String.Format("Failed to rollback gracefully, reason: {0}", re), e);
                }
                throw e;
            }
            return sequence;
        }

        private IAssetBundleResource AddResource(AssetBundleDefinition definition,
            AssetBundlePriorityType priority,
            IEnumerable<IAssetBundleResource> dependencies) {
            // The URL is filled as base/platform/name, and the definition's checksum is passed to
            // the download service.
            var request = _downloadService.CreateRequest(String.Format(_urlFormat, definition.platform, definition.name), definition.checksum, 0u);
            var resource = new AssetBundleResource(definition, priority, dependencies, request, 5) {
                verbose = verbose
            };

            StartRequest(resource);

            // Keyed by bundle name, the same key Get looks up.
            _cache.AddResource(resource.Name, resource, 1);
            Trace.WriteLine(String.Format("Resource {0} added to cache!", definition.name), "ABLib:d");

            if (AssetBundleAdded != null) {
                AssetBundleAdded(definition);
            }

            return resource;
        }

        private void StartRequest(AssetBundleResource resource) {
            IEnumerable<IDownloadRequest> dependencies = null;
            if (resource.Dependencies != null) {
                // Only requests still pending are handed over with this request; finished
                // dependencies are skipped.
                dependencies = resource.Dependencies.Where(d => !d.Request.IsCompleted).Select(d => d.Request);
            }
            _downloadService.StartRequest(resource.Request, dependencies);
            Trace.WriteLine(String.Format("Resource {0} download request started: {1}", resource.Name, resource.Request.URL), "ABLib:d");
        }

        private void HandleReturn(String name, IAssetBundleResource resource) {
            var resourceImpl = (AssetBundleResource)resource;

            Trace.WriteLine(String.Format("Resource {0} returned by cache!", resourceImpl.Name), "ABLib:d");

            // A request still running is cancelled before the resource is disposed.
            if (!resourceImpl.Request.IsCompleted) {
                Trace.WriteLineIf(verbose, String.Format("Resource {0} request is still active: cancelling request...", resourceImpl.Name), "ABLib:w");
                _downloadService.CancelRequest(resourceImpl.Request);
            }
            resourceImpl.Dispose();

            // Releases the registrations this resource took on its dependencies. Unfinished or
            // failed dependencies are removed so they are fetched again later.
            foreach (var dep in resourceImpl.Dependencies) {
                _cache.UnregisterResource(dep);
                if (!dep.IsCompleted || dep.Error != null) {
                    _cache.TryRemoveResource(dep);
                }
            }

            if (AssetBundleReturned != null) {
                AssetBundleReturned(resourceImpl.Definition);
            }
        }

        public void Clear() {
            // ToArray is needed because each Dispose removes its reference from _roots during the
            // loop.
            foreach (var r in _roots.ToArray()) {
                r.Dispose();
            }
            _roots.Clear();

            _cache.Free(0, true);
        }
    }
}
