/*
 * Passes the primary gacha offer to the first bonus initializer on this object or its active
 * children, and does nothing when there is none.
 */
using BridaFen.SceneTransitionManager;
using BridaFen.Supernova.Client;
using BridaFen.UIStack;

public class GachaDetailCellLayoutHandler : BaseLayoutHandler
{
    public void InitBonuses(Gacha.GachaOffer primaryOffer)
    {
        var gachaBonusInitializer = gameObject.GetComponentInChildren<GachaBonusInitializer>();
        if (gachaBonusInitializer != null)
            gachaBonusInitializer.InitBonuses(primaryOffer);
    }
}
