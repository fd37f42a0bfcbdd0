/*
 * Shows a quick-strike restriction row. The shared base state is applied first, then the on
 * objects take the quickStrike flag and the off objects take its inverse, so the two sets swap
 * visibility.
 */
using UnityEngine;

public class SquadRestrictionsPopupQuickstrikeItem : SquadRestrictionsPopupBaseItem
{

    [SerializeField]
    private GameObject[] quickStrikeOn;

    [SerializeField]
    private GameObject[] quickStrikeOff;

    /// <summary>
    /// クイックストライクの状態をセットする
    /// </summary>
    public void SetActive(SquadRestrictionsChecker checker, SquadRestrictionsChecker.DescState state, bool quickStrike)
    {
        this.SetActive(checker, state);
        foreach (var obj in quickStrikeOn)
        {
            obj.SetActive(quickStrike);
        }
        foreach (var obj in quickStrikeOff)
        {
            obj.SetActive(!quickStrike);
        }
    }
}
