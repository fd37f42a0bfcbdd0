/*
 * Runs the currency shop popup, whose bundle, sigil and gold tabs share one table view. The
 * model's tab value drives the display: UpdateTabs is registered as a model subscriber and also
 * called directly, and each tab swaps in its own data source and cell prefab. Bundles and sigil
 * packs are bought through the bank purchase flow, with analytics, a loading popup and a retry on
 * error. Gold packs spend the in-game balance through a server request after the user confirms.
 * The onClose callback starts as the model's cancel action, switches to its completion action
 * after a successful purchase, and runs once when the popup closes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BridaFen.MVP;
using BridaFen.Common;
using System.Collections;
using ThriftMasterData;
using UnityEngine.UI;
using SELLEVAN.Bank;

public class CurrencyPopupController : PopupController<CurrencyPopupModel>
{
	[SerializeField]
	private GameObject bundleTab;

	[SerializeField]
	private GameObject sigilTab;

	[SerializeField]
	private GameObject goldTab;

	[SerializeField]
	private UITableView tableView;

	[SerializeField]
	private GameObject bundleCell;

	[SerializeField]
	private GameObject sigilCell;

	[SerializeField]
	private GameObject goldCell;

	[SerializeField]
	private GameObject emptyBundleGameObject;

	[SerializeField]
	private Text emptyBundleText;

	private System.Action onClose;

	/// <summary>
	/// Timer tick interval that the bundle cells and the bundle detail popup also use.
	/// </summary>
	public static int bundleTimerInterval = 1000;
	private bool requireComplete;
	/// <summary>
	/// Stays false until the first tab display; see SetScrollToFirstPosition.
	/// </summary>
	private bool _firstRun;
	private CurrencyPopupModel model;

	protected override void OnModelChanged()
	{
		model = sceneModel;
		model.RegisterSubscriber(UpdateTabs);
		onClose = model.OnPurchaseCancel;
		UpdateTabs();
		emptyBundleText.text = BBLocalization.Get("empty_bundle_list");

		Reporting.ReportAnalytics("STORE", "ASCPURCHASEOPP");

		BundleDetailPopupModel.Config config = model.GetDataForBundleDetails();
		// When the model names a bundle to detail on open, its detail popup is pushed on top at
		// once, and closing that popup redraws the tabs.
		if (config != null)
		{
			var detailModel = new BundleDetailPopupModel(config, OnAscPurchase, UpdateTabs);
			MVPStack.Instance.Push(new BridaFen.MVP.Popup(detailModel, detailModel.scene));
		}
	}

	private void RefreshBundlesTabIfNeeded(VCBundle purchasedBundle)
	{
		if (model.Tab == CurrencyPopupModel.TabCategory.Bundle)
		{
			UpdateTabs();
		}
	}

	private void UpdateTabs()
	{
		switch (model.Tab)
		{
			case CurrencyPopupModel.TabCategory.Bundle:
				ShowBundles();
				break;
			case CurrencyPopupModel.TabCategory.Sigil:
				ShowSigils();
				break;
			case CurrencyPopupModel.TabCategory.Gold:
				ShowGold();
				break;
		}
	}

	private void SetBaseUI()
	{
		tableView.gameObject.SetActive(true);
		emptyBundleGameObject.SetActive(false);
		// Hides all three tab highlights; each caller then activates its own.
		bundleTab.SetActive(false);
		sigilTab.SetActive(false);
		goldTab.SetActive(false);
	}


	/// <summary>
	/// Handle that keeps a single bundle refresh running; a new call stops the pending one first.
	/// </summary>
	private UnityEngine.Coroutine showBundlesCoroutine;
	private void ShowBundles()
	{
		if (showBundlesCoroutine != null)
		{
			// The coroutine is hosted on StartupManager, so it can be started while this popup's
			// object is still inactive, which the wait loop below depends on.
			StartupManager.Instance.StopCoroutine(showBundlesCoroutine);
			showBundlesCoroutine = null;
		}
		showBundlesCoroutine = StartupManager.Instance.StartCoroutine(ShowBundlesCoroutine());
	}

	private IEnumerator ShowBundlesCoroutine()
	{
		while (!gameObject.activeInHierarchy)
		{
			yield return null;
		}
		// Two more frames pass after activation before the table is set up.
		yield return null;
		yield return null;
		SetBaseUI();
		bundleTab.SetActive(true);
		List<VCBundle> availableBundles = model.BundleItems;

		// An empty bundle list shows the placeholder in place of the table.
		if (availableBundles.Count == 0)
		{
			emptyBundleGameObject.SetActive(true);
			tableView.gameObject.SetActive(false);
		}
		else
		{
			tableView.gameObject.SetActive(true);
			emptyBundleGameObject.SetActive(false);
			tableView.DataSource = new ShopBundleDataSource(availableBundles, bundleCell, OnAscPurchase);
			SetScrollToFirstPosition();
		}
		showBundlesCoroutine = null;
	}

	private void ShowSigils()
	{
		SetBaseUI();
		tableView.DataSource = new ShopSigilDataSource(model.SigilItems, sigilCell, OnAscPurchase);
		SetScrollToFirstPosition();
		sigilTab.SetActive(true);
	}

	private void ShowGold()
	{
		SetBaseUI();
		tableView.DataSource = new ShopGoldDataSource(model.GoldItems, goldCell, OnGoldPurchase);
		SetScrollToFirstPosition();
		goldTab.SetActive(true);
	}

	public void OnBundleClick()
	{
		model.Tab = CurrencyPopupModel.TabCategory.Bundle;
	}

	public void OnSigilClick()
	{
		model.Tab = CurrencyPopupModel.TabCategory.Sigil;
	}

	public void OnGoldClick()
	{
		model.Tab = CurrencyPopupModel.TabCategory.Gold;
	}

	private void SetScrollToFirstPosition()
	{
		// The first tab display keeps the table's scroll position, and every later tab switch or
		// refresh resets it to the top.
		if (!_firstRun)
		{
			_firstRun = true;
			return;
		}
		tableView.ScrollY = 0f;
	}

	/// <summary>
	/// Called on sigil packs and bundles.
	/// </summary>
	/// <param name="item">Item.</param>
	private void OnAscPurchase(VCBundle item)
	{
		// The same analytics data is reused for the success and cancel events below.
		var analyticData = new Dictionary<string, object>();
		analyticData.Add("sku", item.sku);
		Reporting.ReportAnalytics("STORE", "ASCPURCHASEOPPACT", analyticData);

		object loadingId = LoadingPopupManager.Show(hintType: LoadingViewModel.HintType.None);
		item.Purchase((wallet, error) =>
		{
			// The loading popup is hidden before any result is handled, whatever the outcome.
			LoadingPopupManager.Hide(loadingId);
			if (error == null)
			{
				Reporting.ReportAnalytics("STORE", "ASCPURCHASESUCCESS", analyticData);
				ASCBalance ab = SuperNovaModelManager.Instance.Get<ASCBalance>();
				if (ab != null)
				{
					// The local balance is raised by the bundle's value right away and stored
					// back, before the server sync runs.
					ab.Balance += item.value;
					SuperNovaModelManager.Instance.Set(ab);
				}

				string title = BBLocalization.Get("asc_purchase_success_title");
				string msg = string.Format(BBLocalization.Get("asc_purchase_success_msg"), item.detail);
				var successModel = StandardPopupDataModel.Ok(title, msg);
				MVPStack.Instance.Push(new BridaFen.MVP.Popup(successModel, successModel.scene));
				// After a successful purchase, closing the shop reports completion rather than
				// cancel.
				onClose = model.OnPurchaseComplete;
				SyncWithServer();
			}
			else if (error.errorType == SELLEVAN.SELLEVANError.ErrorType.USERCANCEL)
			{
				Reporting.ReportAnalytics("STORE", "ASCPURCHASECANCEL", analyticData);
			}
			else
			{
				ReportPurchaseError(item, error);
				// Retry reruns the whole purchase for the same item, including the opening
				// analytics event.
				var retryModel = StandardPopupDataModel.ConnectionError(() =>
				{
					OnAscPurchase(item);
				});
				MVPStack.Instance.Push(new BridaFen.MVP.Popup(retryModel, retryModel.scene));
			}
		});
	}

	private void SyncWithServer()
	{
		// On the bundle tab the list is redrawn once the bank transaction completes.
		if (model.Tab == CurrencyPopupModel.TabCategory.Bundle)
		{
			model.CompleteBankTransaction(ShowBundles);
		}
		else
		{
			model.CompleteBankTransaction(null);
		}
	}

	/// <summary>
	/// Called on gold packs.
	/// </summary>
	/// <param name="purchaseId">Purchase identifier.</param>
	private void OnGoldPurchase(int purchaseId)
	{
		Purchase shopItem = SuperNovaModelManager.Instance.Get<MasterData>().Purchase[purchaseId];
		string title = null;
		string msg = null;
		StandardPopupDataModel yesNoModel = null;
		// Runs only if the user confirms, and it checks the balance at that moment. For example,
		// with AscCost 50 and a balance of 40 it shows the shortage dialog instead of sending the
		// request.
		Action onYes = () =>
		{
			ASCBalance ab = SuperNovaModelManager.Instance.Get<ASCBalance>();
			if (ab != null && ab.Balance >= shopItem.AscCost)
			{
				BBRequest.Instance.Post<BridaFen.Supernova.Client.SupernovaResponseData<SyncResponse>>(
					"/purchase/product", new PurchaseGoldRequest(purchaseId),
					delegate (BridaFen.Supernova.Client.SupernovaResponseData<SyncResponse> response)
					{
						// The balance is resynced whatever the response; only a successful
						// response shows the success dialog and switches onClose.
						ASCBalance.SyncBalance();
						if (response.Success)
						{
							onClose = model.OnPurchaseComplete;
							title = BBLocalization.Get("gold_purchase_success_title");
							msg = string.Format(BBLocalization.Get("gold_purchase_success_msg"), shopItem.Name);
							yesNoModel = StandardPopupDataModel.Ok(title, msg);
							MVPStack.Instance.Push(new BridaFen.MVP.Popup(yesNoModel, yesNoModel.scene));
						}
					} 
				);
			}
			else
			{
				title = BBLocalization.Get("not_enough_asc_title");
				// A missing balance record is shown as 0.
				msg = string.Format(BBLocalization.Get("not_enough_asc_msg"), shopItem.AscCost, ab != null ? ab.Balance : 0);
				// Accepting the shortage dialog switches the shop to the sigil tab.
				yesNoModel = StandardPopupDataModel.NoYes(title, msg, OnSigilClick);
				MVPStack.Instance.Push(new BridaFen.MVP.Popup(yesNoModel, yesNoModel.scene));
			}
		};
		title = BBLocalization.Get("gold_purchase_confirmation_title");
		msg = string.Format(BBLocalization.Get("gold_purchase_confirmation_msg"), shopItem.Name);
		yesNoModel = StandardPopupDataModel.NoYes(title, msg, onYes);
		MVPStack.Instance.Push(new BridaFen.MVP.Popup(yesNoModel, yesNoModel.scene));
	}


	private void ReportPurchaseError(VCBundle item, SELLEVAN.SELLEVANError error)
	{
		var analyticData = new Dictionary<string, object>();
		analyticData.Add("sku", item.sku);
		analyticData.Add("error", error.errorMessage);
		analyticData.Add("errorCode", error.errorCode);
		analyticData.Add("errorType", error.errorType.ToString());
		Reporting.ReportAnalytics("STORE", "ASCPURCHASEERROR", analyticData);
	}

	public override void Close()
	{
		// The base close runs first, then the callback runs once; clearing it keeps a second Close
		// from running it again.
		base.Close();
		if (onClose != null)
		{
			onClose();
			onClose = null;
		}
	}
}
