/*
 * Shows a restriction row unless its state is INVISIBLE, and passes the checker to the check
 * marker with the flag true only for VALID.
 */
using UnityEngine;

public class SquadRestrictionsPopupBaseItem : MonoBehaviour
{
    [SerializeField] private GameObject container;
    public SquadRestrictionController check;

    public void SetActive(SquadRestrictionsChecker checker, SquadRestrictionsChecker.DescState state)
    {
		container.SetActive (state != SquadRestrictionsChecker.DescState.INVISIBLE);
		check.SetButtonActive (checker, state == SquadRestrictionsChecker.DescState.VALID);
    }
}
