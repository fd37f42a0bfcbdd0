/*
 * Extends the equipment selection scene with a material tab, a crafting button, a stats button and
 * a centered item count. On the material tab it hides the multi-sell, crafting, stats and expand
 * controls, and clicking an item opens a quantity sell popup instead of the base click handling.
 * The active tab lives in model.EquipmentProductType. Init is re-run whenever the tab changes, so
 * control visibility follows it.
 */
using BridaFen.Common;
using BridaFen.MVP;
using BridaFen.Supernova.Client;
using System.Collections.Generic;
using UnityEngine;

public class EquipmentRosterSceneController : EquipmentSelectionSceneController
{
    [SerializeField]
    protected BBButton _craftingButton;
    [SerializeField]
    protected BBButton _statsButton;
    [SerializeField]
    protected UnityEngine.UI.Text centeredItemCountLabel;

    protected override void Init()
    {
        base.Init();

        var currentProductType = model.EquipmentProductType;

        if (currentProductType == Const.EquipmentViewProductType.Material)
        {
            // Any open multi-select is cancelled before its buttons are hidden, so no selection
            // footer is left showing on the material tab.
            multiSellController.CancelMultiSelect();
            multiSellController.ShowButtons(false);
            _statsButton.gameObject.SetActive(false);
            _craftingButton.gameObject.SetActive(false);
            invExpController.ShowExpandButton(false);
        }
        else
        {
            // ShowButtons(true) shows the header sell button without consulting CanMultiSell.
            multiSellController.ShowButtons(true);
            _statsButton.gameObject.SetActive(true);
            _craftingButton.gameObject.SetActive(true);
            invExpController.ShowExpandButton(true);
        }
    }

    public void OnCraftClick()
    {
        // The crafting scene is opened for the model's current product type.
        var scene = new EquipmentConvertSceneModel(model.ProductType);
        MVPStack.Instance.Push(new Scene(SceneName.EquipmentConvertScene, scene));
    }

    protected override void InitializeTabController()
    {
        var t = (EquipmentRosterTabController)tabController;

        if (t == null)
        {
            Log.Error("tabController needs to be EquipmentRosterTabController");
            return;
        }

        // The tab controller receives callbacks for the gear, soul and material tabs, plus whether
        // tabs are locked.
        t.Init(model.EquipmentProductType, model.LockTabs, OnGearTab, OnSoulTab, OnMaterialTab);
    }

    protected void OnMaterialTab()
    {
        // Setting the tab and re-running Init rebuilds the view. This method also serves as the
        // reload after a material sale.
        model.EquipmentProductType = Const.EquipmentViewProductType.Material;
        Init();
    }

    protected override void OnItemClicked(EquipmentStats stats)
    {
        if (model.EquipmentProductType == Const.EquipmentViewProductType.Material) {
            // The "as" cast yields null when the clicked stats is not a MaterialStats.
            var popup = new SellMaterialPopupModel(
                stats as MaterialStats,
                OnMaterialSell);
            
            MVPStack.Instance.Push(new Popup(popup, popup.scene));
            return;
        }

        base.OnItemClicked(stats);
    }

    void OnMaterialSell(int materialId, int quantity)
    {
        var parms = new Dictionary<string, object>();
        // The body is a dictionary holding the material id and the quantity to sell.
        parms.Add("itemId", materialId);
        parms.Add("quantity", quantity);

        BBRequest.Instance.Post<SupernovaResponseData<SyncResponse>>(
            "/item/sell",
            parms,
            response =>
            {
                // Only a successful sale reloads the material tab; a failure leaves the view
                // unchanged.
                if (response.Success)
                {
                    OnMaterialTab();
                }
            });
    }

    protected override void UpdateItemCount()
    {
        // The material tab shows its count in the centered label and hides the regular one. The
        // other tabs do the reverse.
        if (model.EquipmentProductType == Const.EquipmentViewProductType.Material) {
            centeredItemCountLabel.gameObject.SetActive(true);
            itemCount.gameObject.SetActive(false);
            centeredItemCountLabel.text = model.ItemCountText;
            return;
        }

        centeredItemCountLabel.gameObject.SetActive(false);
        itemCount.gameObject.SetActive(true);
        itemCount.text = model.ItemCountText;
    }
}
