/*
 * Places a pooled placeholder object under this thumbnail. SetPreLoadGo first returns any current
 * placeholder to the shared pool. For character thumbnails it then takes a face or portrait
 * placeholder and makes it the active last child.
 */
using BridaFen.MVP;
using UnityEngine;

public class ThumbnailObjectPreloader : MonoBehaviour
{
	[SerializeField]
	private GameObject defaultFaceObject;

	[SerializeField]
	private GameObject defaultPortraitObject;

	private GameObject currentPreloadInstance;

	/// <summary>
	/// Prefab the current instance was taken for, passed back with it when the instance is
	/// returned.
	/// </summary>
	private GameObject currentPreloadReference;

	public void ReturnObjectsToPool()
	{
		if (this.currentPreloadInstance != null)
		{
			Singleton<ItemThumbnailManager>.Instance.DefaultThumbObjectPool.Return(this.currentPreloadInstance, this.currentPreloadReference);
			this.currentPreloadInstance = null;
		}
	}

	public void SetPreLoadGo(Const.ProductType productType, Const.CharacterAssetType charAssetType)
	{
		this.ReturnObjectsToPool();
		// Non-character products and other character asset types get no placeholder, so the slot
		// stays empty after the return above.
		if (productType == Const.ProductType.Character)
		{
			if (charAssetType == Const.CharacterAssetType.Face || charAssetType == Const.CharacterAssetType.BattleCommander)
			{
				this.currentPreloadInstance = Singleton<ItemThumbnailManager>.Instance.DefaultThumbObjectPool.Get(this.defaultFaceObject);
				this.currentPreloadReference = this.defaultFaceObject;
			}
			else if (charAssetType == Const.CharacterAssetType.Portrait)
			{
				this.currentPreloadInstance = Singleton<ItemThumbnailManager>.Instance.DefaultThumbObjectPool.Get(this.defaultPortraitObject);
				this.currentPreloadReference = this.defaultPortraitObject;
			}
		}
		if (this.currentPreloadInstance != null)
		{
			HierarchyExtensions.MakeChild(base.gameObject.transform, this.currentPreloadInstance.transform);
			this.currentPreloadInstance.transform.SetAsLastSibling();
			this.currentPreloadInstance.SetActive(true);
		}
	}
}
