/*
 * Displays one bundle in the shop list and opens its detail popup when the info button is clicked.
 * Initialize runs as a coroutine. It stores the bundle, shop record and purchase callback, loads
 * the bundle artwork, and sets up the optional countdown and the purchase-limit label. After one
 * frame it starts a second coroutine that waits for the artwork to load. If the artwork carries a
 * BBButton, that coroutine moves the click listeners onto it, so timer expiry then disables the
 * new button.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using BridaFen.MVP;

public class BundleShopCell : MonoBehaviour
{
	[SerializeField]
	private PrefabProxy prefabProxy;

	[SerializeField]
	private TimerLabelController timer;

	[SerializeField]
	private Text purchaseLeftText;

	[SerializeField]
	private Button button;

	private SELLEVAN.Bank.VCBundle bankItem;
	private ThriftMasterData.ShopBundle shopBundle;
	private Action<SELLEVAN.Bank.VCBundle> onPurchaseComplete;

	public IEnumerator Initialize(SELLEVAN.Bank.VCBundle item, ThriftMasterData.ShopBundle shopBundle, Action<SELLEVAN.Bank.VCBundle> onPurchaseComplete)
	{
		bankItem = item;
		this.shopBundle = shopBundle;
		this.onPurchaseComplete = onPurchaseComplete;
		prefabProxy.ChangeAsset(AssetPath.GetAssetPathForSELLEVANBundle(shopBundle.AssetId));

		if (shopBundle.HasTimer)
		{
			timer.Init(CurrencyPopupController.bundleTimerInterval);
			timer.OnTimeExpired += DisableButton;
			timer.StartTimer(shopBundle.EndAt);
		}
		else
		{
			timer.transform.parent.gameObject.SetActive(false);
		}
		int purchaseLimit = shopBundle.PurchaseLimit;
		// The limit label is shown only for a positive PurchaseLimit, though its text is filled in
		// either case.
		purchaseLeftText.transform.parent.gameObject.SetActive(purchaseLimit > 0);
		purchaseLeftText.text = string.Format(BBLocalization.Get("bundle_purchase_limit"), shopBundle.PurchasesLeft);
		yield return null;
		// Unity's overloaded equality makes this false if the cell was destroyed during the
		// yielded frame.
		if (this != null)
		{
			StartCoroutine(TryFindBBButtonCoroutine());
		}
	}

	public void OnInfoClick()
	{
		BundleDetailPopupModel.Config config = new BundleDetailPopupModel.Config(bankItem, shopBundle);
		// The detail popup gets the purchase callback but no close callback.
		var model = new BundleDetailPopupModel(config, onPurchaseComplete, null);
		MVPStack.Instance.Push(new BridaFen.MVP.Popup(model, model.scene));
	}

	private void DisableButton()
	{
		timer.gameObject.SetActive(false);
		button.interactable = false;
	}

	private IEnumerator TryFindBBButtonCoroutine()
	{
		yield return StartCoroutine(prefabProxy.WaitForLoad());
		if (prefabProxy.Prefab == null)
		{
			yield break;
		}
		BBButton newButton = prefabProxy.Prefab.GetComponent<BBButton>();
		if (newButton == null)
		{
			yield break;
		}
		// The loaded button takes over the existing click listeners, and the field is reassigned
		// so that DisableButton acts on the new button.
		newButton.onClick = button.onClick;
		button = newButton;
	}
}
