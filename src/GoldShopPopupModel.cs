/*
 * Holds the gold balance for the gold shop popup, read from the Gamer model at construction.
 * MakePurchase posts a product purchase when the cached ASC balance covers the cost, and otherwise
 * opens the currency popup.
 */
using BridaFen.MVP;
using BridaFen.Supernova.Client;
using ThriftMasterData;

public class GoldShopPopupModel : PopupModel
{
    public int GoldBalance { get; private set; }

    public GoldShopPopupModel()
    {
        this.scene = SceneName.GoldShopPopupScene;
        this.GoldBalance = ModelManager.Instance.Get<Gamer>().Gold;
    }


    public void MakePurchase(int purchaseId, System.Action onPurchaseComplete)
    {
        var purchaseData = ModelManager.Instance.Get<MasterData>().Purchase[purchaseId];

        ASCBalance balance = ModelManager.Instance.Get<ASCBalance>();
        // A missing balance is treated like an insufficient one and goes to the currency popup.
        if (balance != null && balance.Balance >= purchaseData.AscCost)
        {   
            // Doubled braces are literal, so purchaseId 12 gives {"productId" : 12}.
            string requestString = string.Format("{{\"productId\" : {0}}}", purchaseId);
            Singleton<WorkQueue>.Instance.StartCoroutine(BBRequest.Post<SupernovaResponseData<SyncResponse>>(
                "/purchase/product", requestString, (response) =>
            {
                // The ASC balance is resynced after every response, success or not; gold and the
                // callback update only on success.
                ASCBalance.SyncBalance(true);

                if (response.Success && onPurchaseComplete != null)
                {
                    this.GoldBalance = ModelManager.Instance.Get<Gamer>().Gold;

                    onPurchaseComplete();
                }
            }));
        }
        else
        {
            CurrencyPopupManager.Show(() => { ASCBalance.SyncBalance(true); });
        }
    }
}
