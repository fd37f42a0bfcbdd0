/*
 * Drives one squad tab of the restrictions popup. Init hides the tab when its squad index has no
 * restriction; otherwise it labels the tab and runs the restriction check for that squad.
 * SetActive then marks which tab is selected.
 */
using UnityEngine;
using UnityEngine.UI;

public class SquadRestrictionsPopupTab : MonoBehaviour
{

    [SerializeField]
    private int index;

    [SerializeField]
    private Text indexText;

    [SerializeField]
    private GameObject on;

    [SerializeField]
    private GameObject off;

    [SerializeField]
    private BBButton button;

    [SerializeField]
    private SquadRestrictionController check;

    /// <summary>
    /// 初期化
    /// </summary>
    public void Init(SquadRestrictionsChecker restrictions)
    {
        if (!restrictions.ExistsRestrictionForSquadIndex(index))
        {
            this.gameObject.SetActive(false);
            return;
        }

        // The label shows a 1-based squad number, so index 0 formats as 1.
        this.indexText.text = string.Format(BBLocalization.Get("ui_squad"), index + 1);
        this.check.CheckStageSquadRestrictions(restrictions, this.index);
    }

    /// <summary>
    /// オン・オフを切り替える
    /// </summary>
    public void SetActive(int i)
    {
        this.on.SetActive(this.index == i);
        this.off.SetActive(this.index != i);
        // The selected tab can't be clicked again, while the others stay clickable.
        this.button.interactable = this.index != i;
    }
}
