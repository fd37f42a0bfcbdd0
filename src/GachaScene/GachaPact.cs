/*
 * Displays one gacha offer. Assigning GachaOffer stores it and at once rewrites the price, name,
 * icon and timer widgets from it.
 */
using UnityEngine;
using Gacha;

namespace GachaScene
{
	public class GachaPact : MonoBehaviour
	{
		public UILabel pactCountLabel;
		public UILabel price;
		public UISprite icon;
		public UISprite image;
		public UILabel timer;

		private GachaOffer gachaOffer;
		public GachaOffer GachaOffer
		{
			get
			{
				return gachaOffer;
			}
			set
			{
				gachaOffer = value;

				// Only a positive price is shown; zero-price offers leave the price label empty.
				if (gachaOffer.Price > 0)
				{
					price.text = gachaOffer.Price.ToString();
				}
				else
				{
					if (gachaOffer.AvailableSpinCount == 0)
					{
						price.text = string.Empty;
					}
					else
					{
						price.text = string.Empty;
					}
				}

				pactCountLabel.text = gachaOffer.Name;

				BBLabelPreset title = pactCountLabel.gameObject.GetComponent<BBLabelPreset>();
				BBLabelPreset valuePreset = price.gameObject.GetComponent<BBLabelPreset>();

				if (gachaOffer.PaymentType == (int)GachaOffer.PaymentTypes.Free)
				{
					icon.spriteName = "header_icon_sigil";
				}
				else if (gachaOffer.PaymentType == (int)GachaOffer.PaymentTypes.GBP)
				{
					icon.spriteName = "header_icon_gold";
					// The gold icon is hidden through alpha when no spins remain or the price
					// isn't positive, and payment types other than Free and GBP hide it as well.
					if ((gachaOffer.AvailableSpinCount == 0) || (gachaOffer.Price <= 0))
					{
						icon.alpha = 0;
					}
				}
				else
				{
					icon.alpha = 0;
				}

				timer.text = string.Empty;
			}
		}
	}
}
