/*
 * Shows an item's icon and balance. On click it opens the currency popup for item id 1, passing
 * the stored callback, or pushes an item popup for any other id.
 */
using System;
using UnityEngine;
using BridaFen.MVP;
using UnityEngine.UI;
public class ItemButtonController : MonoBehaviour
{
    public GameObject plusIcon;
    public Text itemCount;
    public Image itemImage;

    private ThriftMasterData.Item savedItem;
    private Action onPurchaseCb;

    public void InitWithItem(ThriftMasterData.Item item, int balance, Action cb = null)
    {
        savedItem = item;
        onPurchaseCb = cb;
        itemCount.text = balance.ToString();
        Singleton<SpriteManager>.Instance.SetItemSprite(itemImage, item);       
    }

    public void OnItemButtonClicked()
    {
        // Clicks before InitWithItem has stored an item do nothing.
        if (savedItem == null)
        {
            return;
        }

        var isGold = savedItem.Id == 1;
        if (isGold)
        {
            CurrencyPopupManager.Show(onPurchaseCb);
        }
        else
        {
            var m = new ItemPopupModel(savedItem.Id);
            Singleton<MVPStack>.Instance.Push(new Popup(m, m.scene));
        }
    }
}
