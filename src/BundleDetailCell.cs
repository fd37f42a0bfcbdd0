/*
 * Fills one row of the bundle detail list from a reward item: its raw Type is cast to the product
 * enum so the thumbnail and rarity background load by type and id, and name and quantity fill the
 * labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class BundleDetailCell : MonoBehaviour
{
	[SerializeField]
	private Text nameText;

	[SerializeField]
	private Text amountText;

	[SerializeField]
	private ItemThumbnail itemThumbnail;

	[SerializeField]
	private EquipmentBgComponent _equipmentBgComponent;

	public void Initialize(GamerReward.RewardItem rewardItem)
	{
		Const.ProductType type = (Const.ProductType)rewardItem.Type;
		itemThumbnail.LoadThumbnail(type, rewardItem.Id, Const.CharacterAssetType.Face);
		nameText.text = rewardItem.Name;
		amountText.text = string.Format("x {0}", rewardItem.Quantity);
		_equipmentBgComponent.SetRarityBg(type, rewardItem.Id);
	}
}
