/*
 * Shows the detail popup for one currency bundle. When the popup framework supplies the model, it
 * fills the price, amount, title and localized description, hands the reward list to the table
 * view and loads the bundle's artwork. A bundle with a timer counts down to its end time and
 * disables the purchase button when time runs out. Purchase and close both go through the model's
 * optional callbacks, and purchase closes the popup afterwards.
 */
using UnityEngine;
using UnityEngine.UI;
using BridaFen.MVP;

public class BundleDetailPopupController : PopupController<BundleDetailPopupModel>
{
	[SerializeField]
	private Text descriptionText;

	[SerializeField]
	private Text titleText;

	[SerializeField]
	private Text priceText;

	[SerializeField]
	private Text amountText;

	[SerializeField]
	private UITableView tableView;

	[SerializeField]
	private Button button;

	[SerializeField]
	private TimerLabelController timer;

	[SerializeField]
	private PrefabProxy prefabProxy;

	[SerializeField]
	private GameObject cellPrefab;

	protected BundleDetailPopupModel model;

	protected override void OnModelChanged()
	{
		model = sceneModel;
		priceText.text = model.item.displayPrice;
		amountText.text = string.Format("x {0}", model.item.value);
		titleText.text = model.item.detail;
		descriptionText.text = BBLocalization.Get(string.Format("bundle_{0}_description", model.shopBundle.ShopItemId));
		priceText.text = model.item.displayPrice;
		// The data source reads rewards through the model, so rows are built from the reward list
		// when the table asks for them.
		tableView.DataSource = new BundleDetailPopupModel.BundleDetailDataSrouce(model, cellPrefab);
		prefabProxy.ChangeAsset(AssetPath.GetAssetPathForSELLEVANBundleDetails(model.shopBundle.AssetId));
		if (model.shopBundle.HasTimer)
		{
			timer.Init(CurrencyPopupController.bundleTimerInterval);
			timer.OnTimeExpired += DisableButton;
			timer.StartTimer(model.shopBundle.EndAt);
		}
		else
		{
			// Without a timer the whole timer container, the label's parent, is hidden rather than
			// just the label.
			timer.transform.parent.gameObject.SetActive(false);
		}
	}

	private void DisableButton()
	{
		timer.gameObject.SetActive(false);
		button.interactable = false;
	}

	public void OnPurchaseClick()
	{
		if (model.onPurchase != null)
		{
			model.onPurchase(model.item);
		}
		// Close runs after the purchase callback, so the model's onClose also fires on purchase.
		Close();
	}

	private void OnDestroy()
	{
		// Unsubscribes under the same HasTimer check that guarded the subscription in
		// OnModelChanged.
		if (model.shopBundle.HasTimer)
		{
			timer.OnTimeExpired -= DisableButton;
		}
	}

	public override void Close()
	{
		if (model.onClose != null)
		{
			model.onClose();
		}
		base.Close();
	}
}
