/*
 * Disposable entry point for bundle-backed content that exposes the bundle and asset-definition
 * repositories and offers preload, instantiate and scene-load calls. The calls come in pairs, one
 * naming a bundle and an asset and one taking a single asset path, and every call returns an
 * ICancelableOperation that the caller can stop. Progress arrives through a float callback. The
 * outcome arrives through a callback that carries an Exception, or an Exception array for the
 * batch preloads, plus the created object or objects for instantiation. Preload calls default to
 * Background priority and have optional callbacks; instantiate and scene-load calls take every
 * argument explicitly.
 */
using System;
using UnityEngine;

namespace BridaFen.ABLib
{
	public interface IAssetBundleService : IDisposable
	{
		IAssetBundleRepository AssetBundleRepository { get; }
		IAssetDefinitionRepository AssetDefinitionRepository { get; }

		#region Preload Asset
		/// <summary>
		/// T gives the asset type here; unlike the instantiate calls, it has no UnityEngine.Object
		/// constraint.
		/// </summary>
		ICancelableOperation PreloadAsset<T>(string assetBundleName, string assetName, AssetBundlePriorityType priority = AssetBundlePriorityType.Background, Action<float> progressCallback = null, Action<Exception> callback = null);
		/// <summary>
		/// Takes one asset path in place of the bundle and asset names, and no type argument.
		/// </summary>
		ICancelableOperation PreloadAsset(string assetPath, AssetBundlePriorityType priority = AssetBundlePriorityType.Background, Action<float> progressCallback = null, Action<Exception> callback = null);
		/// <summary>
		/// Takes three arrays (bundle names, asset names and types) and reports through one
		/// Exception array instead of a single Exception.
		/// </summary>
		ICancelableOperation PreloadAssets(string[] assetBundleNames, string[] assetNames, Type[] assetTypes, AssetBundlePriorityType priority = AssetBundlePriorityType.Background, Action<float> progressCallback = null, Action<Exception[]> callback = null);
		ICancelableOperation PreloadAssets(string[] assetPaths, AssetBundlePriorityType priority = AssetBundlePriorityType.Background, Action<float> progressCallback = null, Action<Exception[]> callback = null);
		#endregion

		#region Preload Scene
		/// <summary>
		/// Scene preloads carry no type, unlike asset preloads.
		/// </summary>
		ICancelableOperation PreloadScene(string assetBundleName, string assetName, AssetBundlePriorityType priority = AssetBundlePriorityType.Background, Action<float> progressCallback = null, Action<Exception> callback = null);
		ICancelableOperation PreloadScene(string assetPath, AssetBundlePriorityType priority = AssetBundlePriorityType.Background, Action<float> progressCallback = null, Action<Exception> callback = null);
		/// <summary>
		/// Takes arrays of bundle names and asset names and reports through one Exception array.
		/// </summary>
		ICancelableOperation PreloadScenes(string[] assetBundleNames, string[] assetNames, AssetBundlePriorityType priority = AssetBundlePriorityType.Background, Action<float> progressCallback = null, Action<Exception[]> callback = null);
		ICancelableOperation PreloadScenes(string[] assetPaths, AssetBundlePriorityType priority = AssetBundlePriorityType.Background, Action<float> progressCallback = null, Action<Exception[]> callback = null);
		#endregion

		#region Instantiate Asset
		/// <summary>
		/// T must be a UnityEngine.Object, and the callback receives both the Exception and the
		/// created T.
		/// </summary>
		ICancelableOperation InstantiateAsset<T>(string assetBundleName, string assetName, bool loadAsynchronously, AssetBundlePriorityType priority, Action<float> progressCallback, Action<Exception, T> callback) where T : UnityEngine.Object;
		ICancelableOperation InstantiateAsset<T>(string assetPath, bool loadAsynchronously, AssetBundlePriorityType priority, Action<float> progressCallback, Action<Exception, T> callback) where T : UnityEngine.Object;
		/// <summary>
		/// Same as the first overload, but the instance is given a position and rotation.
		/// </summary>
		ICancelableOperation InstantiateAsset<T>(string assetBundleName, string assetName, bool loadAsynchronously, AssetBundlePriorityType priority, Action<float> progressCallback, Action<Exception, T> callback, Vector3 position, Quaternion rotation) where T : UnityEngine.Object;
		ICancelableOperation InstantiateAsset<T>(string assetPath, bool loadAsynchronously, AssetBundlePriorityType priority, Action<float> progressCallback, Action<Exception, T> callback, Vector3 position, Quaternion rotation) where T : UnityEngine.Object;
		#endregion

		#region Instantiate SubAsset
		/// <summary>
		/// Names one sub-asset inside the asset; the callback receives a single T.
		/// </summary>
		ICancelableOperation InstantiateSubAsset<T>(string assetBundleName, string assetName, string subAssetName, bool loadAsynchronously, AssetBundlePriorityType priority, Action<float> progressCallback, Action<Exception, T> callback) where T : UnityEngine.Object;
		ICancelableOperation InstantiateSubAsset<T>(string assetPath, string subAssetName, bool loadAsynchronously, AssetBundlePriorityType priority, Action<float> progressCallback, Action<Exception, T> callback) where T : UnityEngine.Object;
		ICancelableOperation InstantiateSubAsset<T>(string assetBundleName, string assetName, string subAssetName, bool loadAsynchronously, AssetBundlePriorityType priority, Action<float> progressCallback, Action<Exception, T> callback, Vector3 position, Quaternion rotation) where T : UnityEngine.Object;
		ICancelableOperation InstantiateSubAsset<T>(string assetPath, string subAssetName, bool loadAsynchronously, AssetBundlePriorityType priority, Action<float> progressCallback, Action<Exception, T> callback, Vector3 position, Quaternion rotation) where T : UnityEngine.Object;
		#endregion

		#region Instantiate SubAssets
		/// <summary>
		/// Takes an array of sub-asset names, and the callback receives a T array.
		/// </summary>
		ICancelableOperation InstantiateSubAssets<T>(string assetBundleName, string assetName, string[] subAssetNames, bool loadAsynchronously, AssetBundlePriorityType priority, Action<float> progressCallback, Action<Exception, T[]> callback) where T : UnityEngine.Object;
		ICancelableOperation InstantiateSubAssets<T>(string assetPath, string[] subAssetNames, bool loadAsynchronously, AssetBundlePriorityType priority, Action<float> progressCallback, Action<Exception, T[]> callback) where T : UnityEngine.Object;
		ICancelableOperation InstantiateSubAssets<T>(string assetBundleName, string assetName, string[] subAssetNames, bool loadAsynchronously, AssetBundlePriorityType priority, Action<float> progressCallback, Action<Exception, T[]> callback, Vector3 position, Quaternion rotation) where T : UnityEngine.Object;
		ICancelableOperation InstantiateSubAsset<T>(string assetPath, string[] subAssetNames, bool loadAsynchronously, AssetBundlePriorityType priority, Action<float> progressCallback, Action<Exception, T[]> callback, Vector3 position, Quaternion rotation) where T : UnityEngine.Object;
		#endregion

		#region Load Scene
		/// <summary>
		/// The additive flag is separate from loadAsynchronously; the callback carries only an
		/// Exception and no loaded object.
		/// </summary>
		ICancelableOperation LoadScene(string assetBundleName, string assetName, bool additive, bool loadAsynchronously, AssetBundlePriorityType priority, Action<float> progressCallback, Action<Exception> callback);
		ICancelableOperation LoadScene(string assetPath, bool additive, bool loadAsynchronously, AssetBundlePriorityType priority, Action<float> progressCallback, Action<Exception> callback);
		#endregion
	}
}
