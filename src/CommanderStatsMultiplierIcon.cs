/*
 * Shows a commander's stat multiplier badge from the stats' multiplier data: the normal badge for
 * elite type 0, the blessing badge for elite type 1, and neither when data is missing or inactive.
 * Particles play only in the Active state. Every text shows the real multiplier with at most one
 * decimal, so 2.0 gives "2X" and 1.5 gives "1.5X".
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CommanderStatsMultiplierIcon : MonoBehaviour
{
    public GameObject particleContainer;

    public GameObject normalMultiplier;
    public GameObject blessingMultiplier;

    public Text[] multiplierTexts;

    public void Init(IGamerCharacterStats stats)
    {
        var multiplierMD = (stats != null ? stats.StatsMultiplier : null);
        var showMultiplier = (multiplierMD != null && multiplierMD.State != Const.CommanderStatsMultiplierState.Inactive);

        normalMultiplier.SetActive( showMultiplier && multiplierMD.EliteType == 0);
        blessingMultiplier.SetActive( showMultiplier && multiplierMD.EliteType == 1);

        if(particleContainer != null)
        {
            particleContainer.SetActive(multiplierMD != null && multiplierMD.State == Const.CommanderStatsMultiplierState.Active);
        }

        // With no multiplier data the texts are not touched and keep whatever they showed before.
        if (multiplierMD != null)
        {
            foreach(var 
                    text in multiplierTexts)
            {
                text.text = string.Format("{0:0.#}X", multiplierMD.RealMultiplier);
            }
        }
    }
}
