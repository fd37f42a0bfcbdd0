/*
 * A shop button tied to one Purchase master-data entry. It shows the entry's cost, quantity and
 * name on start. When clicked, it posts a purchase request if the cached currency balance covers
 * the cost, and otherwise opens the currency popup.
 */
using System;
using UnityEngine;
using ThriftMasterData;
using BridaFen.Supernova.Client;
using BridaFen.SceneTransitionManager;
using BridaFen.UIStack;

public class GoldShopButtonController : MonoBehaviour {
	/// <summary>
	/// Key into the master-data Purchase table, used by both Start and the click handler.
	/// </summary>
	public int purchaseId;
	public UILabel costLabel;
	public UILabel quantityLabel;
	public UILabel titleLabel;
	public UIButton button;
	
	public Action onSuccessfulPurchase { get; set; }

	void Start() {
		MasterData masterData = ModelManager.Instance.Get<MasterData>();
		Purchase purchase = masterData.Purchase[purchaseId];
		costLabel.text = purchase.AscCost.ToString ();
		quantityLabel.text = purchase.Quantity.ToString();
		titleLabel.text = purchase.Name;
	}

	public void OnButtonCLicked() {
		MasterData masterData = ModelManager.Instance.Get<MasterData>();
		Purchase purchase = masterData.Purchase[purchaseId];

		ASCBalance balance = ModelManager.Instance.Get<ASCBalance> ();
		// A missing balance counts as too low, so the currency popup opens.
		if (balance != null && balance.Balance >= purchase.AscCost) {

			SendShopPurchaseRequest ();
		}
		else {
			CurrencyPopupManager.Show ();
		}
	}
	
	public void DisableButton() {
		button.collider.enabled = false;
	}

	void SendShopPurchaseRequest() {
		// Doubled braces are literal braces in string.Format, so id 42 yields {"productId" : 42}.
		string json = string.Format("{{\"productId\" : {0}}}", purchaseId);
		var loadingPopup = LoadingPopupManager.Show (0, false);
		UICamera.StartBlockingInput();
		StartCoroutine(BBRequest.Post<SupernovaResponseData<SyncResponse>>("/purchase/product", json, (response)=> {
			// The popup is hidden, the balance resynced and input unblocked whatever the outcome;
			// onSuccessfulPurchase runs only on success.
			LoadingPopupManager.Hide(loadingPopup);
			ASCBalance.SyncBalance(false);
			UICamera.StopBlockingInput();
			if (response.Success && onSuccessfulPurchase != null) {
				onSuccessfulPurchase ();
			}
		}));
	}
}
