using BridaFen.MVP;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The item popup (ItemPopUpScene): the item's name and icon, and whether it is an event item;
/// close dismisses it.
/// </summary>
public class ItemPopupController : PopupController<ItemPopupModel>
{
    [SerializeField] private Text itemName;

    [SerializeField] private Image itemImage;

    [SerializeField] private GameObject eventItemLabel;

    protected override void OnModelChanged()
    {
        itemName.text = sceneModel.item.Name;
        Singleton<SpriteManager>.Instance.SetItemSprite(itemImage, sceneModel.item);
        eventItemLabel.SetActive(sceneModel.isEventItem);
    }

    public void OnCloseClick()
    {
        Close();
    }
}
