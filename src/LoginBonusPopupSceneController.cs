/*
 * Builds the calendar and featured panel from the model. Clicking a calendar cell switches the
 * featured panel to that day's reward.
 */
using BridaFen.MVP;
using UnityEngine;

public class LoginBonusPopupSceneController : PopupController<LoginBonusPopupModel>
{
    [SerializeField]
    private LoginBonusCalendar calendar;

    [SerializeField]
    private FeaturedLoginBonusController featuredBonusController;

    protected LoginBonusPopupModel model;

    protected override void OnModelChanged()
    {
        model = sceneModel;
        calendar.InitWithModel(model, OnRewardClicked);
        featuredBonusController.Init(model);
    }

    public void OnNextClicked()
    {
        Close();
        model.OnPopupClose();
    }

    /// <summary>
    /// Back behaves like next: close the popup, then pass the claimed rewards to the model's close
    /// callback.
    /// </summary>
    public override void OnBackButton()
    {
        OnNextClicked();
    }

    private void OnRewardClicked(ThriftMasterData.DailyBonusReward dailyBonusReward)
    {
        featuredBonusController.UpdateUI(dailyBonusReward);
    }
}
