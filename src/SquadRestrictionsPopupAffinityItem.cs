/*
 * Shows the affinity restriction row with one icon per allowed affinity. Icon slots past the list
 * are hidden, and affinities beyond the number of slots are not shown.
 */
using UnityEngine;
using UnityEngine.UI;
using ThriftMasterData;

public class SquadRestrictionsPopupAffinityItem : SquadRestrictionsPopupBaseItem
{
    [SerializeField] private Image[] affinityIcons;

    public void SetActive(SquadRestrictionsChecker checker, SquadRestrictionsChecker.DescState state, int[] affinities)
    {
		SetActive (checker, state);

		// When the row is invisible the icons keep their previous state.
		if (state != SquadRestrictionsChecker.DescState.INVISIBLE)
		{
			for (int i = 0; i < affinityIcons.Length; i++)
			{
				affinityIcons[i].gameObject.SetActive(i < affinities.Length);

				if (i < affinities.Length)
				{
					CharacterStatsBase.SetAffinityIcon(affinityIcons[i], (Const.Affinity)affinities[i]);
				}
			}
		}
	}
}
