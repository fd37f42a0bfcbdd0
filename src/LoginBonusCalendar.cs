/*
 * Fills the login bonus calendar grid with one cell per reward table entry, in the table's day
 * order, and sets the campaign title as the label. Each cell gets its first display reward, the
 * current bonus day and the click handler. A cell without a LoginRewardCell is left uninitialised.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LoginBonusCalendar : MonoBehaviour
{
    [SerializeField]
    private GameObject cellPrefab;

    [SerializeField]
    private GridLayoutGroup layout;

    [SerializeField]
    private Text monthLabel;

    public void InitWithModel(LoginBonusPopupModel model, Action<ThriftMasterData.DailyBonusReward> onClick)
    {
        foreach (var dailyBonusReward in model.RewardTable)
        {
            var cell = Instantiate(cellPrefab);
            cell.transform.SetParent(layout.transform);
            cell.transform.localScale = Vector3.one;

            var cellHandler = cell.GetComponent<LoginRewardCell>();
            if (cellHandler != null)
            {
                var displayReward = model.GetDisplayReward(dailyBonusReward);
                cellHandler.Init(dailyBonusReward, displayReward, model.CurrentBonusDay, onClick);
            }
        }
        monthLabel.text = model.CampaignTitle;
    }
}
