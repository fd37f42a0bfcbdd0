/*
 * Shows one gacha bonus as a product thumbnail with its count, e.g. count 3 shows "x 3", and
 * activates itself on Init.
 */
using UnityEngine;

public class GachaBonusIcon : MonoBehaviour
{
  public BBItemThumbnail icon;
  public UILabel quantity;
  public int order = 1;

  public void Init(Const.ProductType type, int productId, int count)
  {
    gameObject.SetActive(true);
    icon.LoadThumbnail(Const.ImageCategory.Product, type, productId);
    quantity.text = "x " + count;
  }
}
