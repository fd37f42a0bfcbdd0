/*
 * Fills one reward slot with the quantity as "x N", a rarity background and a face thumbnail, all
 * chosen by the product type and id passed to Init.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardSlot : MonoBehaviour
{
	public ItemThumbnail icon;
	public Text count;
	[SerializeField] private EquipmentBgComponent _equipmentBgComponent;

	public int order = 1;

	public void Init (Const.ProductType type, int productId, int quantity)
	{
		count.text = "x " + quantity;
		_equipmentBgComponent.SetRarityBg (type, productId);
		icon.LoadThumbnail (type, productId, Const.CharacterAssetType.Face);
	}
}
