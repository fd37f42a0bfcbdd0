/*
 * Fills one result row. The description is always set, and when a reward item is given, the rarity
 * background, thumbnail and quantity are shown for it.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageResultPopupCell : MonoBehaviour
{
    [SerializeField]
    private ItemThumbnail _itemThumbnail;

    [SerializeField]
    private EquipmentBgComponent _equipmentBgComponent;

    [SerializeField]
    private Text _itemQuantity;

    [SerializeField]
    private Text _description;

    public void Init(string description, GamerReward.RewardItem rewardItem = null)
    {
        this._description.text = description;

        // Multiplier rows pass no reward item, so only their text is set.
        if (null != rewardItem && _itemThumbnail != null && _itemQuantity != null)
        {
            Const.ProductType productType = (Const.ProductType)rewardItem.Type;
            _equipmentBgComponent.SetRarityBg(productType, rewardItem.Id);
            _itemThumbnail.LoadThumbnail(productType, rewardItem.Id, Const.CharacterAssetType.Face);
            _itemQuantity.text = rewardItem.Quantity.ToString();
        }
    }
}
