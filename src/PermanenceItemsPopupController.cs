/*
 * Popup offering three fixed items for one character, showing each item's thumbnail, name and the
 * player's balance. A tap uses the item through the model, or opens the currency popup on its
 * bundle tab when the balance is zero. The unequip section appears only when the model has
 * character stats with equipment equipped.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BridaFen.MVP;
using UnityEngine.UI;
using ThriftMasterData;

public class PermanenceItemsPopupController : PopupController<PermanenceItemsPopupModel> {

    [SerializeField] private ItemButton _item1;
    [SerializeField] private ItemButton _item2;
    [SerializeField] private ItemButton _item3;
    [SerializeField] private GameObject _unequipContainer;

    private PermanenceItemsPopupModel itemModel;

    private Dictionary<int, ItemButton> itemRef;

    private void Awake(){
        // Item ids 9, 10 and 11 map to the three buttons; the click handlers pass the same ids, so
        // both places must change together.
        itemRef = new Dictionary<int, ItemButton>{
            { 9, _item1 },
            { 10, _item2 },
            { 11, _item3 },
        };
    }

    protected override void OnModelChanged() {
        base.OnModelChanged();
        itemModel = sceneModel;
        _unequipContainer.SetActive(itemModel.CharacterStats != null && itemModel.CharacterStats.HasEquipmentEquipped);
        var master = BridaFen.Common.SuperNovaModelManager.Instance.Get<MasterData>();
        foreach(var key in itemRef.Keys){
            itemRef[key]._image.LoadThumbnail(Const.ProductType.Item, key, Const.CharacterAssetType.Face);
            // If the master data has no entry for the id, the name is left blank instead of
            // failing.
            var item = master.Item.TryGetValue(key, null);
            itemRef[key]._nameLabel.text = (item != null) ? item.Name : string.Empty;
        }
        UpdateAmounts();
    }

    private void UpdateAmounts(){
        var gamer = BridaFen.Common.SuperNovaModelManager.Instance.Get<Gamer>();
        foreach(var key in itemRef.Keys){
            itemRef[key]._amountLabel.text = string.Format("x{0}", gamer.ItemBalance(key));
        }
    }

    public void OnItem1Click(){
        OnItemClick(9);
    }

    public void OnItem2Click(){
        OnItemClick(10);
    }

    public void OnItem3Click(){
        OnItemClick(11);
    }

    private void OnItemClick(int itemId){
        var count = BridaFen.Common.SuperNovaModelManager.Instance.Get<Gamer>().ItemBalance(itemId);
        if(count == 0){
            // UpdateAmounts is passed as both callbacks, so the shown balances refresh whichever
            // one the currency popup runs.
            CurrencyPopupManager.Show(UpdateAmounts, UpdateAmounts, CurrencyPopupModel.TabCategory.Bundle);
            return;
        }

        // Close is passed as the success callback, so the popup stays open until the server
        // accepts the use.
        itemModel.UseItem(itemId, Close);
    }

    public void OnUnequipClick(){
        itemModel.Unequip(() => {
            _unequipContainer.SetActive(false);
        });
    }

    [Serializable]
    public class ItemButton {
        public ItemThumbnail _image;
        public Text _nameLabel;
        public Text _amountLabel;
    }
}
