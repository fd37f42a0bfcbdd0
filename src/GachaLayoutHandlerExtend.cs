/*
 * Gacha layout that hands bonus setup to a GachaBonusInitializer among its children, if one
 * exists.
 */
using UnityEngine;
using BridaFen.Supernova.Client;

public class GachaLayoutHandlerExtend : GachaLayoutHandler
{
  public BBUIButton detailButton;

  public override void InitBonuses(Gacha.GachaOffer primaryOffer)
  {
    GachaBonusInitializer bonusInitializer = gameObject.GetComponentInChildren<GachaBonusInitializer>();
    if (bonusInitializer != null)
    {
      bonusInitializer.InitBonuses(primaryOffer);
    }
  }

  /// <summary>
  /// "new" hides the base method, so callers holding a GachaLayoutHandler reference get the base
  /// version instead.
  /// </summary>
  public new BBUIButton GetDetailButton()
  {
    return detailButton;
  }

}
