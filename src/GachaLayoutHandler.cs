/*
 * Binds a gacha's offers to the GachaPact slots found under this object by matching each offer's
 * DisplayOrder to a pact's order, hiding any slot left without an offer and subscribing the
 * selection callback to each filled slot. When a global limit bar is present, it is initialised
 * first and its callback may hide every pact, which stops population. Bonus display is passed on
 * to a child GachaBonusInitializer when one exists.
 */
using System;
using UnityEngine;

public class GachaLayoutHandler : BaseLayoutHandler
{
	public BBButton detailButton;

	public void InitGahaPacts (Gacha gacha, Action<Gacha.GachaOffer> onItemSelected)
	{
		GachaPact[] pacts = gameObject.GetComponentsInChildren<GachaPact> ();

		GachaGlobalLimitBarController gachaGlobalLimitBarController =
		gameObject.GetComponentInChildren<GachaGlobalLimitBarController> ();

		if (gachaGlobalLimitBarController != null) {
			gachaGlobalLimitBarController.Init (gacha.Id, available => {
				if (!available) {
					foreach (GachaPact pact in pacts) {
						pact.gameObject.SetActive (false);
					}
				}
			});
			// Only the first pact is checked, because the limit callback hides all pacts together.
			// This check needs the pacts array to have at least one entry.
			if (pacts [0].gameObject.activeInHierarchy == false)
				return;
		}
		foreach (GachaPact pact in pacts) {
			bool wasPopulated = false;
			foreach (Gacha.GachaOffer offer in gacha.GachaOffers) {
				if (offer.DisplayOrder == pact.order) {
					pact.gameObject.SetActive (true);
					BBButton button = pact.button;
					if (offer.OfferClaimLimitType == 3) {//3 == gacha_daily
							pact.gameObject.name = BBLocalization.Get ("ui_gacha_daily");
							// The &= only ever disables the button: a daily offer with zero spins
							// left turns it off, and a button that was already off stays off.
							button.interactable &= offer.CurrentCost.AvailableSpinCount != 0;
						} else {
							pact.gameObject.name = offer.Name;
						}
					pact.GachaOffer = offer;
					// Handlers are added rather than replaced, so each call subscribes
					// onItemSelected once more.
					pact.onButtonClick += onItemSelected;
					wasPopulated = true;
					// The first offer whose DisplayOrder matches fills the pact, and any later
					// offer with the same order is ignored.
					break; //get out of our for loop, we're done populating this button
				}
			}
			if (!wasPopulated) {
				pact.gameObject.SetActive (false);
			}
		}
	}

	public virtual void InitBonuses (Gacha.GachaOffer primaryOffer)
	{
		GachaBonusInitializer initializer = gameObject.GetComponentInChildren<GachaBonusInitializer> ();
		if (initializer != null) {
			initializer.InitBonuses (primaryOffer);
		}
	}

	public BBButton GetDetailButton(){
		return detailButton;
	}
}
