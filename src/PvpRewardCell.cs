/*
 * The public product, quantity and name fields must be set before UpdateStatus, which copies them
 * into the labels and loads the thumbnail.
 */
using UnityEngine;

/// <summary>
/// Reward UI Objecting for PVP 
/// </summary>
public class PvpRewardCell : MonoBehaviour {

    public UILabel nameLabel;
    public UILabel amountLabel;
    public BBItemThumbnail thumbnail;

    public Const.ProductType productType;
    public int productId;
    public int quantity;
    public string name;

    public void Start() {
        
    }

    public void UpdateStatus() {
        nameLabel.text = name;
        // A quantity of 3 shows as "X 3".
        amountLabel.text = string.Format("X {0}", quantity);
        thumbnail.LoadThumbnail(productType, productId);
    }
}
