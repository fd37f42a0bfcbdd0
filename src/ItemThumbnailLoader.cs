/*
 * Pushes one item's id, category, product type and asset type to a thumbnail, a rarity background
 * and a rarity star view, each one only if it is assigned. It runs by itself on Start when
 * _loadOnStart is set, or through LoadThumbnail, which stores new values first. When
 * useKeyValueForId is set, every Load replaces the id with a master-data key value and passes the
 * stored id as the fallback.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ItemThumbnailLoader : MonoBehaviour
{
	[SerializeField] private ItemThumbnail itemThumbnail;
	[SerializeField] private Const.ImageCategory _imageCategory;
	[SerializeField] private Const.ProductType _productType;
	[SerializeField] private int _itemId;
	[SerializeField] private Const.CharacterAssetType _characterAssetType;
	[SerializeField] private bool _loadOnStart;
	[SerializeField] private EquipmentBgComponent equipmentBgController;
	[SerializeField] private RarityStarController rarityStarController;

	public bool useKeyValueForId;
	[SerializeField] private string keyValueKey;

	/// <summary>
	/// Loops one frame at a time until master data exists and the asset bundle manager reports
	/// initialized, so the startup Load runs only after both are available.
	/// </summary>
	private IEnumerator Start()
	{
		if(!_loadOnStart)
		{
			yield break;
		}

		while(BridaFen.Common.SuperNovaModelManager.Instance.Get<ThriftMasterData.MasterData>() == null || !BridaFen.MVP.Singleton<AssetBundleManager>.Instance.Initialized)
		{
			yield return null;
		}
		Load();
	}

	public void LoadThumbnail(Const.ImageCategory category, Const.ProductType productType, int id, Const.CharacterAssetType characterAssetType = Const.CharacterAssetType.Face)
	{
		_imageCategory = category;
		_productType = productType;
		_itemId = id;
		_characterAssetType = characterAssetType;

		Load();
	}

	[ContextMenu("Reload")]
	public void Load()
	{
		if(useKeyValueForId)
		{
			_itemId = ThriftMasterData.KeyValue.GetIntValue(keyValueKey, _itemId);	
		}
		if(itemThumbnail != null)
		{
			itemThumbnail.LoadThumbnail(_imageCategory, _productType, _itemId, _characterAssetType);
		}
		if(equipmentBgController != null)
		{
			equipmentBgController.SetRarityBg(_productType, _itemId);
		}
		if(rarityStarController != null)
		{
			rarityStarController.SetRarity(_productType, _itemId);
		}
	}

}
