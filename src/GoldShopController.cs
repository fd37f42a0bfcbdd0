/*
 * Gold shop popup. On model change it shows the gold balance and binds each cell to a gold
 * purchase. A cell's purchase id is routed to the model, and on completion the controller
 * refreshes the balance and closes.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

using BridaFen.Supernova.Client;

using BridaFen.MVP;

public class GoldShopController : PopupController<GoldShopPopupModel>
{
    [SerializeField]
    private Text goldLabel;
    
    [SerializeField]
    private GoldShopCell[] cells;

    private GoldShopPopupModel model;

    protected override void OnModelChanged()
    {
        this.model = sceneModel;
        this.goldLabel.text = this.model.GoldBalance.ToString();

        List<ThriftMasterData.Purchase> purchases = ThriftMasterData.Purchase.GetGoldPurchases();

        // Cells map to purchases by index; with 3 purchases and 5 cells, cells 3 and 4 are hidden,
        // and purchases beyond the cell count get no cell.
        for (int i = 0; i < this.cells.Length; ++i)
        {
            if (i < purchases.Count)
            {
                this.cells[i].Init(purchases[i], OnPurchase);
            }
            else
            {
                this.cells[i].gameObject.SetActive(false);
            }
        }
    }


    void OnPurchase(int purchaseId)
    {
        if (this.model != null)
        {
            this.model.MakePurchase(purchaseId, OnPurchaseComplete);
        }
    }


    /// <summary>
    /// Runs only after a successful purchase, so the model's GoldBalance is already refreshed.
    /// </summary>
    void OnPurchaseComplete()
    {
        this.goldLabel.text = this.model.GoldBalance.ToString();
        this.Close();
    }
}
