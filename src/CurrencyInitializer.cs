/*
 * Fills a currency bundle cell's labels from a VCBundle and, when clicked, passes that bundle to
 * the purchase callback given in Initialize.
 */
using SELLEVAN.Bank;

using UnityEngine;
using UnityEngine.UI;

public class CurrencyInitializer : MonoBehaviour
{
    [SerializeField]
    private Text nameLabel;

    [SerializeField]
    private Text priceLabel;

    [SerializeField]
    private Text itemLabel;

    private VCBundle bankItem;
    private event System.Action<VCBundle> onPurchase;


    public void Initialize(VCBundle item, System.Action<VCBundle> onPurchaseClick)
    {
        this.bankItem = item;
        this.nameLabel.text = item.detail;
        this.priceLabel.text = item.displayPrice;
        // A leading space char joins the value as text, so 500 shows as " 500".
        this.itemLabel.text = ' ' + item.value.ToString();

        // Assignment replaces any earlier callback; OnClick does nothing until one is set.
        this.onPurchase = onPurchaseClick;
    }


    public void OnClick()
    {
        if (this.onPurchase != null)
        {
            this.onPurchase(bankItem);
        }
    }

}
