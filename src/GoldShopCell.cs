using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One gold pack in the gold shop: its name, gold quantity and premium cost; the buy button hands
/// the pack's purchase id to onPurchase.
/// </summary>
public class GoldShopCell : MonoBehaviour
{
	[SerializeField]
	private Text titleLabel;

	[SerializeField]
	private Text quantityLabel;

	[SerializeField]
	private Text costLabel;

	[SerializeField]
	private Button button;

	private int purchaseId;
	private Action<int> onPurchase;

	public void Init(ThriftMasterData.Purchase purchase, Action<int> onPurchase)
	{
		gameObject.SetActive(true);
		purchaseId = purchase.Id;
		this.onPurchase = onPurchase;
		titleLabel.text = purchase.Name;
		quantityLabel.text = purchase.Quantity.ToString();
		costLabel.text = purchase.AscCost.ToString();
		button.onClick.RemoveListener(OnClick);
		button.onClick.AddListener(OnClick);
	}

	public void OnClick()
	{
		if (onPurchase != null)
		{
			onPurchase(purchaseId);
		}
	}
}
