/*
 * Shows a race restriction row. The base state is applied, and unless the row is INVISIBLE, race
 * icons are filled in order from the given race ids.
 */
using UnityEngine.UI;

public class SquadRestrictionsPopupRaceItem : SquadRestrictionsPopupBaseItem
{

    [UnityEngine.SerializeField]
    private UnityEngine.UI.Image[] raceIcons;

    /// <summary>
    /// 種族制限の状態をセットする
    /// </summary>
    public void SetActive(SquadRestrictionsChecker checker, SquadRestrictionsChecker.DescState state, int[] races)
    {
        this.SetActive(checker, state);

        //制限条件を満たしていない場合は種族情報を表示する
        if (state != SquadRestrictionsChecker.DescState.INVISIBLE)
        {
            for (int i = 0; i < raceIcons.Length; ++i)
            {
                // Icons past the race count are hidden and extra races are dropped; e.g. 4 icons
                // with races {2,5} show icons 0 and 1 and hide 2 and 3.
                raceIcons[i].gameObject.SetActive(i < races.Length);
                if (i < races.Length)
                {
                    CharacterStatsBase.SetRaceIcon(
                        raceIcons[i],
                        (Const.Race)races[i]
                    );
                }
            }
        }
    }
}
