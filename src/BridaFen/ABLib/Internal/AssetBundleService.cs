/*
 * Every public overload reduces to a Lookup, which pairs a display name with the resolved
 * definition (null when unresolved), and hands it to Fetch. Fetch takes bundle references,
 * registers an Operation in _operations and runs FetchCoroutine. The coroutine waits for every
 * reference, turns download errors into per-asset exceptions, and calls the overload's onFetched
 * handler. Single and First adapt the array-shaped internal callbacks to the single-item public
 * ones. Setup must run before any other call; Dispose cancels every live operation before clearing
 * the bundle repository.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BridaFen.ABLib.Internal
{
    /// <summary>
    /// Resolves asset paths to bundles through the definition repository, fetches the bundles
    /// through the bundle repository, then loads, instantiates or preloads. Each call holds its
    /// bundle references until its callback has run (or it is cancelled), then releases them to
    /// the cache. In simulation there is no bundle repository and assets come from Resources.
    /// </summary>
    [Inspect]
    public class AssetBundleService : MonoBehaviour, IAssetBundleService
    {
        /// <summary>
        /// Null only when Setup was called for simulation, which is why Fetch skips it in that mode
        /// and Dispose checks it.
        /// </summary>
        [Inspect]
        public IAssetBundleRepository AssetBundleRepository { get; private set; }

        [Inspect]
        public IAssetDefinitionRepository AssetDefinitionRepository { get; private set; }

        /// <summary>
        /// When true, Fetch takes no bundle references, so resources stay null and Load falls back
        /// to Resources.
        /// </summary>
        private bool _simulate;

        /// <summary>
        /// Live operations. Membership is how Cancel tells a running operation from one that has
        /// already finished or been cancelled.
        /// </summary>
        private readonly HashSet<Operation> _operations = new HashSet<Operation>();

        public void Setup(IAssetBundleRepository assetBundleRepository, IAssetDefinitionRepository assetDefinitionRepository, bool simulate)
        {
            // The definition repository is always required; the bundle repository is required only
            // outside simulation. Calling Setup again replaces both without releasing anything
            // they hold.
            if (assetDefinitionRepository == null)
            {
                throw new ArgumentNullException("assetDefinitionRepository");
            }
            if (assetBundleRepository == null && !simulate)
            {
                throw new ArgumentNullException("assetBundleRepository");
            }

            AssetBundleRepository = assetBundleRepository;
            AssetDefinitionRepository = assetDefinitionRepository;
            _simulate = simulate;
        }

        public void Dispose()
        {
            // Copied to an array because Cancel removes each operation from _operations while the
            // loop runs.
            foreach (var operation in _operations.ToArray())
            {
                operation.Cancel();
            }
            if (AssetBundleRepository != null)
            {
                AssetBundleRepository.Clear();
            }
            // Destroys only this component, not its GameObject.
            Destroy(this);
        }

        #region Preload Asset
        public ICancelableOperation PreloadAsset<T>(string assetBundleName, string assetName, AssetBundlePriorityType priority = AssetBundlePriorityType.Background, Action<float> progressCallback = null, Action<Exception> callback = null)
        {
            // First unwraps the one-element error array, so the callback receives just this
            // asset's error, or null.
            return Preload(new[] { Find(assetBundleName, assetName, typeof(T)) }, priority, progressCallback, First(callback));
        }

        public ICancelableOperation PreloadAsset(string assetPath, AssetBundlePriorityType priority = AssetBundlePriorityType.Background, Action<float> progressCallback = null, Action<Exception> callback = null)
        {
            return Preload(new[] { Find(assetPath) }, priority, progressCallback, First(callback));
        }

        public ICancelableOperation PreloadAssets(string[] assetBundleNames, string[] assetNames, Type[] assetTypes, AssetBundlePriorityType priority = AssetBundlePriorityType.Background, Action<float> progressCallback = null, Action<Exception[]> callback = null)
        {
            // The three arrays are read together by index: entry i names bundle i, asset i and
            // type i.
            if (assetBundleNames.Length != assetNames.Length || assetNames.Length != assetTypes.Length)
            {
                throw new ArgumentException("Bundle names, asset names and types must be of equal length!");
            }
            return Preload(assetNames.Select((n, i) => Find(assetBundleNames[i], n, assetTypes[i])).ToArray(), priority, progressCallback, callback);
        }

        public ICancelableOperation PreloadAssets(string[] assetPaths, AssetBundlePriorityType priority = AssetBundlePriorityType.Background, Action<float> progressCallback = null, Action<Exception[]> callback = null)
        {
            return Preload(assetPaths.Select(p => Find(p)).ToArray(), priority, progressCallback, callback);
        }
        #endregion

        #region Preload Scene
        public ICancelableOperation PreloadScene(string assetBundleName, string assetName, AssetBundlePriorityType priority = AssetBundlePriorityType.Background, Action<float> progressCallback = null, Action<Exception> callback = null)
        {
            // A scene preloads exactly like an asset looked up as Object.
            return PreloadAsset<Object>(assetBundleName, assetName, priority, progressCallback, callback);
        }

        public ICancelableOperation PreloadScene(string assetPath, AssetBundlePriorityType priority = AssetBundlePriorityType.Background, Action<float> progressCallback = null, Action<Exception> callback = null)
        {
            return PreloadAsset(assetPath, priority, progressCallback, callback);
        }

        public ICancelableOperation PreloadScenes(string[] assetBundleNames, string[] assetNames, AssetBundlePriorityType priority = AssetBundlePriorityType.Background, Action<float> progressCallback = null, Action<Exception[]> callback = null)
        {
            // Each scene is given typeof(Object), so the three arrays stay the same length.
            return PreloadAssets(assetBundleNames, assetNames, assetNames.Select(n => typeof(Object)).ToArray(), priority, progressCallback, callback);
        }

        public ICancelableOperation PreloadScenes(string[] assetPaths, AssetBundlePriorityType priority = AssetBundlePriorityType.Background, Action<float> progressCallback = null, Action<Exception[]> callback = null)
        {
            return PreloadAssets(assetPaths, priority, progressCallback, callback);
        }
        #endregion

        #region Instantiate Asset
        public ICancelableOperation InstantiateAsset<T>(string assetBundleName, string assetName, bool loadAsynchronously, AssetBundlePriorityType priority, Action<float> progressCallback, Action<Exception, T> callback) where T : Object
        {
            // Single turns the one-element result array into one T. A null sub-asset list means
            // the asset's own name is loaded.
            return Instantiate(Find(assetBundleName, assetName, typeof(T)), null, priority, progressCallback, Single(callback), null);
        }

        public ICancelableOperation InstantiateAsset<T>(string assetPath, bool loadAsynchronously, AssetBundlePriorityType priority, Action<float> progressCallback, Action<Exception, T> callback) where T : Object
        {
            return Instantiate(Find(assetPath), null, priority, progressCallback, Single(callback), null);
        }

        public ICancelableOperation InstantiateAsset<T>(string assetBundleName, string assetName, bool loadAsynchronously, AssetBundlePriorityType priority, Action<float> progressCallback, Action<Exception, T> callback, Vector3 position, Quaternion rotation) where T : Object
        {
            // Place builds the action that moves each instantiated object to the given position
            // and rotation.
            return Instantiate(Find(assetBundleName, assetName, typeof(T)), null, priority, progressCallback, Single(callback), Place(position, rotation));
        }

        public ICancelableOperation InstantiateAsset<T>(string assetPath, bool loadAsynchronously, AssetBundlePriorityType priority, Action<float> progressCallback, Action<Exception, T> callback, Vector3 position, Quaternion rotation) where T : Object
        {
            return Instantiate(Find(assetPath), null, priority, progressCallback, Single(callback), Place(position, rotation));
        }
        #endregion

        #region Instantiate SubAsset
        public ICancelableOperation InstantiateSubAsset<T>(string assetBundleName, string assetName, string subAssetName, bool loadAsynchronously, AssetBundlePriorityType priority, Action<float> progressCallback, Action<Exception, T> callback) where T : Object
        {
            // A single sub-asset name is loaded instead of the asset's own name.
            return Instantiate(Find(assetBundleName, assetName, typeof(T)), new[] { subAssetName }, priority, progressCallback, Single(callback), null);
        }

        public ICancelableOperation InstantiateSubAsset<T>(string assetPath, string subAssetName, bool loadAsynchronously, AssetBundlePriorityType priority, Action<float> progressCallback, Action<Exception, T> callback) where T : Object
        {
            return Instantiate(Find(assetPath), new[] { subAssetName }, priority, progressCallback, Single(callback), null);
        }

        public ICancelableOperation InstantiateSubAsset<T>(string assetBundleName, string assetName, string subAssetName, bool loadAsynchronously, AssetBundlePriorityType priority, Action<float> progressCallback, Action<Exception, T> callback, Vector3 position, Quaternion rotation) where T : Object
        {
            return Instantiate(Find(assetBundleName, assetName, typeof(T)), new[] { subAssetName }, priority, progressCallback, Single(callback), Place(position, rotation));
        }

        public ICancelableOperation InstantiateSubAsset<T>(string assetPath, string subAssetName, bool loadAsynchronously, AssetBundlePriorityType priority, Action<float> progressCallback, Action<Exception, T> callback, Vector3 position, Quaternion rotation) where T : Object
        {
            return Instantiate(Find(assetPath), new[] { subAssetName }, priority, progressCallback, Single(callback), Place(position, rotation));
        }
        #endregion

        #region Instantiate SubAssets
        public ICancelableOperation InstantiateSubAssets<T>(string assetBundleName, string assetName, string[] subAssetNames, bool loadAsynchronously, AssetBundlePriorityType priority, Action<float> progressCallback, Action<Exception, T[]> callback) where T : Object
        {
            // The caller's array callback is used as is, getting one result per sub-asset name, in
            // the same order.
            return Instantiate(Find(assetBundleName, assetName, typeof(T)), subAssetNames, priority, progressCallback, callback, null);
        }

        public ICancelableOperation InstantiateSubAssets<T>(string assetPath, string[] subAssetNames, bool loadAsynchronously, AssetBundlePriorityType priority, Action<float> progressCallback, Action<Exception, T[]> callback) where T : Object
        {
            return Instantiate(Find(assetPath), subAssetNames, priority, progressCallback, callback, null);
        }

        public ICancelableOperation InstantiateSubAssets<T>(string assetBundleName, string assetName, string[] subAssetNames, bool loadAsynchronously, AssetBundlePriorityType priority, Action<float> progressCallback, Action<Exception, T[]> callback, Vector3 position, Quaternion rotation) where T : Object
        {
            return Instantiate(Find(assetBundleName, assetName, typeof(T)), subAssetNames, priority, progressCallback, callback, Place(position, rotation));
        }

        public ICancelableOperation InstantiateSubAsset<T>(string assetPath, string[] subAssetNames, bool loadAsynchronously, AssetBundlePriorityType priority, Action<float> progressCallback, Action<Exception, T[]> callback, Vector3 position, Quaternion rotation) where T : Object
        {
            return Instantiate(Find(assetPath), subAssetNames, priority, progressCallback, callback, Place(position, rotation));
        }
        #endregion

        #region Load Scene
        public ICancelableOperation LoadScene(string assetBundleName, string assetName, bool additive, bool loadAsynchronously, AssetBundlePriorityType priority, Action<float> progressCallback, Action<Exception> callback)
        {
            return LoadScene(Find(assetBundleName, assetName, typeof(Object)), additive, loadAsynchronously, priority, progressCallback, callback);
        }

        public ICancelableOperation LoadScene(string assetPath, bool additive, bool loadAsynchronously, AssetBundlePriorityType priority, Action<float> progressCallback, Action<Exception> callback)
        {
            return LoadScene(Find(assetPath), additive, loadAsynchronously, priority, progressCallback, callback);
        }
        #endregion

        /// <summary>
        /// The scene is loaded by its file name once its bundle is in; progress reaches 1 only when
        /// the level has been loaded.
        /// </summary>
        private ICancelableOperation LoadScene(Lookup lookup, bool additive, bool loadAsynchronously, AssetBundlePriorityType priority, Action<float> progressCallback, Action<Exception> callback)
        {
            // Download progress is capped at 0.99, so only the scene coroutine's final report
            // reaches 1. The level load runs as the coroutine returned to Fetch, so the bundle
            // references are held until the load ends.
            return Fetch(new[] { lookup }, priority, p => Report(progressCallback, Math.Min(p, 0.99f)), (errors, resources) => LoadSceneCoroutine(lookup, errors[0], additive, loadAsynchronously, progressCallback, callback));
        }

        private IEnumerator LoadSceneCoroutine(Lookup lookup, Exception error, bool additive, bool loadAsynchronously, Action<float> progressCallback, Action<Exception> callback)
        {
            if (error == null)
            {
                // The level is loaded by name, so a definition path of Scenes/Town.unity loads
                // Town.
                var sceneName = Path.GetFileNameWithoutExtension(lookup.definition.assetPath);
                if (loadAsynchronously)
                {
                    // Yielding the async operation holds this coroutine, and with it the bundle
                    // references, until the level has loaded.
                    yield return additive ? Application.LoadLevelAdditiveAsync(sceneName) : Application.LoadLevelAsync(sceneName);
                }
                else if (additive)
                {
                    Application.LoadLevelAdditive(sceneName);
                }
                else
                {
                    Application.LoadLevel(sceneName);
                }
                // Reached only on success. On error, progress stays at its last download value and
                // the callback gets the error.
                Report(progressCallback, 1f);
            }
            if (callback != null)
            {
                callback(error);
            }
        }

        private ICancelableOperation Preload(Lookup[] lookups, AssetBundlePriorityType priority, Action<float> progressCallback, Action<Exception[]> callback)
        {
            // Preloading only fetches bundles. Once they are in, progress goes to 1 and the
            // callback gets one error per asset. Returning null lets FetchCoroutine release the
            // references at once.
            return Fetch(lookups, priority, p => Report(progressCallback, p), (errors, resources) =>
            {
                Report(progressCallback, 1f);
                if (callback != null)
                {
                    callback(errors);
                }
                return null;
            });
        }

        /// <summary>
        /// Loads the asset (or each named sub-asset) from its bundle; game objects are instantiated,
        /// other assets (textures, clips...) are handed over as loaded.
        /// </summary>
        private ICancelableOperation Instantiate<T>(Lookup lookup, string[] subAssetNames, AssetBundlePriorityType priority, Action<float> progressCallback, Action<Exception, T[]> callback, Action<Object> place) where T : Object
        {
            return Fetch(new[] { lookup }, priority, p => Report(progressCallback, p), (errors, resources) =>
            {
                // Instantiate always fetches exactly one lookup, so index 0 holds its error and
                // its resource.
                Exception error = errors[0];
                T[] result = null;
                if (error == null)
                {
                    try
                    {
                        // Without sub-asset names, the asset's own name is loaded and the callback
                        // gets an array of one.
                        var names = subAssetNames ?? new[] { lookup.definition.assetName };
                        // A name that fails throws out of Select, so the whole call reports that
                        // error with a null result rather than a partial array.
                        result = names.Select(n => Load<T>(lookup.definition, resources[0], n, place)).ToArray();
                    }
                    catch (Exception e)
                    {
                        error = e;
                        result = null;
                    }
                }
                // Progress reaches 1 even on failure, and always before the callback runs.
                Report(progressCallback, 1f);
                if (callback != null)
                {
                    callback(error, result);
                }
                return null;
            });
        }

        private T Load<T>(AssetDefinition definition, IAssetBundleResource resource, string name, Action<Object> place) where T : Object
        {
            // A null resource means simulation, where no bundle was fetched. The asset is then
            // read from Resources by its path without the extension; for example,
            // Characters/Hero.prefab becomes Characters/Hero.
            Object asset = resource != null ?
                resource.AssetBundle.Load(name, typeof(T)) :
                Resources.Load(Path.ChangeExtension(definition.assetPath, null), typeof(T));
            if (asset == null)
            {
                throw new Exception(string.Format("Unable to load {0} from {1}!", name, definition.bundleDefinition.name));
            }
            // Only GameObjects and Components are cloned and placed; any other asset is returned
            // as the loaded object itself.
            if (!(asset is GameObject) && !(asset is Component))
            {
                return (T)asset;
            }
            var instance = Object.Instantiate(asset);
            if (place != null)
            {
                place(instance);
            }
            return (T)instance;
        }

        private static Action<Object> Place(Vector3 position, Quaternion rotation)
        {
            return o =>
            {
                // Load calls place only for GameObjects and Components, so the cast to Component
                // is the only other case here.
                var transform = o is GameObject ? ((GameObject)o).transform : ((Component)o).transform;
                transform.position = position;
                transform.rotation = rotation;
            };
        }

        private static Action<Exception, T[]> Single<T>(Action<Exception, T> callback) where T : Object
        {
            return (e, a) =>
            {
                if (callback != null)
                {
                    // Passes the first element, or null when loading failed and the array is null.
                    callback(e, a != null ? a[0] : null);
                }
            };
        }

        private static Action<Exception[]> First(Action<Exception> callback)
        {
            return errors =>
            {
                if (callback != null)
                {
                    // Every caller passes one lookup, so errors[0] is that asset's own error.
                    callback(errors[0]);
                }
            };
        }

        private static void Report(Action<float> progressCallback, float progress)
        {
            if (progressCallback != null)
            {
                progressCallback(progress);
            }
        }

        /// <summary>
        /// name appears only in error messages. definition is null when the asset could not be
        /// resolved, and Fetch turns that into an error instead of throwing.
        /// </summary>
        private class Lookup
        {
            public string name;
            public AssetDefinition definition;
        }

        private Lookup Find(string assetPath)
        {
            return new Lookup { name = assetPath, definition = AssetDefinitionRepository.Get(assetPath) };
        }

        private Lookup Find(string assetBundleName, string assetName, Type type)
        {
            // Example: bundle ui and asset Button give the display name ui/Button.
            return new Lookup { name = assetBundleName + "/" + assetName, definition = AssetDefinitionRepository.Get(assetBundleName, assetName, type) };
        }

        /// <summary>
        /// Takes a reference on each asset's bundle, waits until all are done, then hands one
        /// error (or null) and one resource per asset to onFetched, whose coroutine (if any) runs
        /// before the references are released.
        /// </summary>
        private ICancelableOperation Fetch(Lookup[] lookups, AssetBundlePriorityType priority, Action<float> progressCallback, Func<Exception[], IAssetBundleResource[], IEnumerator> onFetched)
        {
            var operation = new Operation(this);
            var errors = new Exception[lookups.Length];
            var references = new IAssetBundleReference[lookups.Length];
            // Unresolved lookups get an error and no reference. In simulation, resolved lookups
            // get neither, so their resource stays null.
            for (int i = 0; i < lookups.Length; i++)
            {
                if (lookups[i].definition == null)
                {
                    errors[i] = new Exception(string.Format("Unable to find asset {0}!", lookups[i].name));
                }
                else if (!_simulate)
                {
                    references[i] = AssetBundleRepository.Get(lookups[i].definition.bundleDefinition, priority);
                    operation.references.Add(references[i]);
                }
            }
            // Registered before StartCoroutine, because Unity runs the coroutine up to its first
            // yield inside that call. With nothing pending, it can finish and deregister the
            // operation before Fetch returns.
            _operations.Add(operation);
            operation.coroutine = StartCoroutine(FetchCoroutine(operation, lookups, errors, references, progressCallback, onFetched));
            return operation;
        }

        private IEnumerator FetchCoroutine(Operation operation, Lookup[] lookups, Exception[] errors, IAssetBundleReference[] references, Action<float> progressCallback, Func<Exception[], IAssetBundleResource[], IEnumerator> onFetched)
        {
            // Only real references are waited on. With none (all unresolved, or simulation) the
            // loop is skipped and no progress is reported. With two bundles at 0.2 and 0.6,
            // progress is 0.4.
            var pending = references.Where(r => r != null).ToArray();
            while (pending.Any(r => !r.Resource.IsCompleted))
            {
                progressCallback(pending.Average(r => r.Resource.Progress));
                yield return null;
            }

            var resources = new IAssetBundleResource[references.Length];
            for (int i = 0; i < references.Length; i++)
            {
                if (references[i] == null)
                {
                    continue;
                }
                resources[i] = references[i].Resource;
                // A bundle error is wrapped with the asset's name and kept as the inner exception.
                // Indexes with no reference keep the error Fetch gave them.
                if (resources[i].Error != null)
                {
                    errors[i] = new Exception(string.Format("Unable to download {0} for {1}: {2}", resources[i].Name, lookups[i].name, resources[i].Error.Message), resources[i].Error);
                }
            }

            // onFetched may return a further coroutine. The references stay held until it ends,
            // which keeps a scene's bundle in place during its load.
            var then = onFetched(errors, resources);
            if (then != null)
            {
                yield return StartCoroutine(then);
            }

            // Removed before Release, so a later Cancel finds nothing and does not release the
            // references a second time.
            _operations.Remove(operation);
            operation.Release();
        }

        /// <summary>
        /// Lives in the owner's _operations set while running; references holds the bundle
        /// references this operation took.
        /// </summary>
        private class Operation : ICancelableOperation
        {
            readonly AssetBundleService _owner;

            public readonly List<IAssetBundleReference> references = new List<IAssetBundleReference>();

            public Coroutine coroutine;

            public Operation(AssetBundleService owner)
            {
                _owner = owner;
            }

            /// <summary>
            /// Stops the wait, so no callback runs, and lets the bundles go.
            /// </summary>
            public void Cancel()
            {
                // A failed Remove means the operation has already finished or been cancelled, so a
                // repeated Cancel does nothing.
                if (!_owner._operations.Remove(this))
                {
                    return;
                }
                _owner.StopCoroutine(coroutine);
                Release();
            }

            public void Release()
            {
                // Disposing each reference gives the bundle back, and clearing the list makes a
                // second Release do nothing.
                foreach (var reference in references)
                {
                    reference.Dispose();
                }
                references.Clear();
            }
        }
    }
}
