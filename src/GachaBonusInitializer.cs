using UnityEngine;

/// <summary>
/// Shows an offer's extras (bonus products) in the bonus icons under it: the icons are matched to
/// the extras in their order (1 is the first extra); icons without an extra are hidden.
/// </summary>
public class GachaBonusInitializer : MonoBehaviour
{
	public void InitBonuses(Gacha.GachaOffer primaryOffer)
	{
		GachaExtra[] extras = primaryOffer == null ? null : primaryOffer.Extras;
		foreach (GachaBonusIcon icon in gameObject.GetComponentsInChildren<GachaBonusIcon>(true))
		{
			int index = icon.order - 1;
			if (extras != null && index >= 0 && index < extras.Length)
			{
				icon.Init((Const.ProductType)extras[index].ProductType, extras[index].ProductId, extras[index].Quantity);
			}
			else
			{
				icon.gameObject.SetActive(false);
			}
		}
	}
}
