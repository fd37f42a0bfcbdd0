using UnityEngine;

/// <summary>
/// Asset loading proxies acts like a lazy loaded asset cache. These monobehaviours
/// allows you to request an asset be loaded by modifying a data field, and returns the
/// asset once it has been loaded.
/// </summary>
public abstract class BaseProxy<T> : MonoBehaviour where T : Object
{

	[SerializeField]
	private BridaFen.ABLib.AssetBundlePriorityType _priority = BridaFen.ABLib.AssetBundlePriorityType.Medium;

	public bool loadAsync = false;
	protected string assetPath;
	protected bool loadCompleted = false;

	/// <summary>
	/// Changes the asset associated with this prefabproxy. Calling this
	/// will unload any currently held assets.
	/// </summary>
	public void ChangeAsset(string assetPath)
	{
		// Clear sets the path to empty, so an empty path right after Clear does nothing.
		if ( this.assetPath == assetPath )
		{
			return; // Identical asset, no change.
		}

		// Clear our current asset.
		Clear();

		// Load new asset.
		this.assetPath = assetPath;
		// Reset before the request so the flag follows this load.
		this.loadCompleted = false;

		BridaFen.MVP.Singleton<AssetBundleManager>.Instance.InstantiateAsset<T>(
			assetPath,
			_priority,
			( result ) => {
				// The callback can arrive after this component was destroyed; then nothing is
				// touched.
				if( this != null )
				{
					// Compares with the path captured for this request, so a result from a
					// superseded request is dropped, and a GameObject result is destroyed.
					if( this.assetPath == assetPath )
					{
						ProcessAsset( result, true );
					}
					else if( result is GameObject )
					{
						// Wasn't destroyed via GC
						Destroy( result );
					}
					this.loadCompleted = true;
				}
			},
			null,
			true,
			loadAsync );

	}
	
	/// <summary>
	/// Clear this prefabproxy's contents.
	/// </summary>
	public void Clear()
	{
		ClearAsset();
		assetPath = string.Empty;
		loadCompleted = false;
	}

	/// <summary>
	/// Clears any pending assets.
	/// </summary>
	protected abstract void ClearAsset();
	
	/// <summary>
	/// Performs any action when the asset is loaded.
	/// </summary>
	/// <param name="asset">Asset.</param>
	/// <param name="wasImmediate">If set to <c>true</c> asset was loaded immediately/synchronously.</param>
	protected abstract void ProcessAsset(T asset, bool wasImmediate);
}
