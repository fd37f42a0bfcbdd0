/*
 * Opens the currency shop. Show starts a coroutine on the singleton that refreshes the bank cache
 * behind a loading popup. It then builds the shop model from the gold purchases and a config
 * holding the starting tab and item id. On a refresh error it instead pushes a connection error
 * popup whose retry restarts the whole setup.
 */
using BridaFen.MVP;
using System;
using System.Collections;
using ThriftMasterData;

public class CurrencyPopupManager : Singleton<CurrencyPopupManager>
{
	public static void Show(Action onPurchaseComplete = null, Action onPurchaseCancel = null, CurrencyPopupModel.TabCategory tabCategory = CurrencyPopupModel.TabCategory.Sigil, int itemId = 0)
	{
		Instance.StartCoroutine(SetupBank(onPurchaseComplete, onPurchaseCancel, tabCategory, itemId));
	}

	private static IEnumerator SetupBank(Action onPurchaseComplete, Action onPurchaseCancel, CurrencyPopupModel.TabCategory tabCategory, int itemId)
	{
		var popupId = LoadingPopupManager.Show(1f, LoadingViewModel.HintType.None);

		bool isDone = false;
		bool sellevanError = false;
		Singleton<SELLEVANController>.Instance.BankCache.Refresh(error =>
		{
			if (error != null)
			{
				var connectionLostModel = StandardPopupDataModel.ConnectionError(() =>
				{
					Instance.StartCoroutine(SetupBank(onPurchaseComplete, onPurchaseCancel, tabCategory, itemId));
				});

				MVPStack.Instance.Push(new BridaFen.MVP.Popup(connectionLostModel, connectionLostModel.scene));
				sellevanError = true;
			}
			isDone = true;
		});

		// Polls each frame until the refresh callback sets isDone.
		while (!isDone)
		{
			yield return 0;
		}
		LoadingPopupManager.Hide(popupId);
		// After an error no shop is pushed; the retry from the error popup pushes it on a later
		// attempt.
		if (!sellevanError)
		{
			var initialConfig = new CurrencyPopupModel.Config() { TabCategory = tabCategory, ItemId = itemId };
			var bankItems = Purchase.GetGoldPurchases();
			var popUpModel = new CurrencyPopupModel(bankItems, initialConfig, onPurchaseComplete, onPurchaseCancel);
			MVPStack.Instance.Push(new BridaFen.MVP.Popup(popUpModel, popUpModel.scene));
		}
	}
}
