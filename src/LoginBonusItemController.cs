/*
 * Shows a non-character login reward. Souls and gear get the equipment stats view. Items and
 * in-app currency get a thumbnail and a name from master data, with the stats view hidden. Any
 * other type clears the rarity background and hides this view.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoginBonusItemController : MonoBehaviour
{
    [SerializeField]
    private EquipmentStatsInitializer statsInitializer;

    [SerializeField]
    private ItemThumbnail itemThumbnail;

    [SerializeField]
    private Text itemName;

    [SerializeField]
    private Text itemQuantity;

    [SerializeField]
    private EquipmentBgComponent _equipmentBgComponent;

    public void Init(ThriftMasterData.Reward reward)
    {
        var type =  (Const.ProductType)reward.ProductType;
        switch (type)
        {
            case Const.ProductType.Soul:
            case Const.ProductType.Gear:
                ShowEquipment(type, reward.ProductId);
                break;
            case Const.ProductType.Item:
            case Const.ProductType.InAppCurrency:
                ShowItems(type, reward.ProductId);
                break;
            default:
                _equipmentBgComponent.Clear();
                gameObject.SetActive(false);
                break;
        }

        // Runs after the switch in every case, even when the default branch has already hidden the
        // object.
        itemQuantity.text = string.Format("x{0}", reward.Quantity.KiloFormat());
    }

    private void ShowEquipment(Const.ProductType type, int id)
    {
        _equipmentBgComponent.Clear();
        if (type == Const.ProductType.Soul)
        {
            statsInitializer.Initialize(new SoulStats(id));
        }
        else
        {
            statsInitializer.Initialize(new GearStats(id));
        }
        statsInitializer.gameObject.SetActive(true);
    }

    /// <summary>
    /// Leaves the rarity background as it was, unlike the equipment and default branches, which
    /// clear it.
    /// </summary>
    private void ShowItems(Const.ProductType type, int id)
    {
        statsInitializer.Initialize(null);
        statsInitializer.gameObject.SetActive(false);
        itemThumbnail.LoadThumbnail(type, id, Const.CharacterAssetType.Face);
        itemName.text = BridaFen.Common.SuperNovaModelManager.Instance.Get<ThriftMasterData.MasterData>().GetProductName(type, id);
    }
}
