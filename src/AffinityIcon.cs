/*
 * Sets a UISprite's sprite name from a Const.Affinity value. Range and Cavalry get their own
 * sprites, and every other value falls back to the melee sprite.
 */
using UnityEngine;

public class AffinityIcon : MonoBehaviour
{
    public UISprite icon;

    public void SetAffinityIcon(Const.Affinity affinity)
    {
        SetAffinityIcon(icon, affinity);
    }

    public static void SetAffinityIcon(UISprite icon, Const.Affinity affinity)
    {
        string spriteName = "icn_affinity_melee";
        if (affinity == Const.Affinity.Range)
            spriteName = "icn_affinity_range";
        else if (affinity == Const.Affinity.Cavalry)
            spriteName = "icn_affinity_cavalry";

        icon.spriteName = spriteName;
    }
}
