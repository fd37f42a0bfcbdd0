using System.Collections;
using UnityEngine;

/// <summary>
/// Loads a prefab instance and keeps it as a child of this object. Subclasses adjust the new
/// instance in OnPrefabLoaded and OnPrefabInstantiated.
/// </summary>
public class PrefabProxy : BaseProxy<GameObject>
{
	/// <summary>
	/// The loaded instance, or null while nothing is loaded.
	/// </summary>
	public GameObject Prefab { get; private set; }

	/// <summary>
	/// Ends when the load started by the last ChangeAsset has completed.
	/// </summary>
	public IEnumerator WaitForLoad()
	{
		while (!loadCompleted)
		{
			yield return null;
		}
	}

	protected override void ProcessAsset(GameObject asset, bool wasImmediate)
	{
		Prefab = asset;
		if (asset == null)
		{
			return;
		}
		transform.MakeChild(asset.transform);
		asset.SetActive(true);
		OnPrefabLoaded(asset);
		OnPrefabInstantiated();
	}

	/// <summary>
	/// Destroys the instance if it is still under this proxy; one handed elsewhere is left alone.
	/// </summary>
	protected override void ClearAsset()
	{
		if (Prefab != null && Prefab.transform.parent == transform)
		{
			Destroy(Prefab);
		}
		Prefab = null;
	}

	protected virtual void OnPrefabLoaded(GameObject prefab)
	{
	}

	protected virtual void OnPrefabInstantiated()
	{
	}
}
