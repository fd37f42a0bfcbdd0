/*
 * Sets the login bonus captions from a reward day and the current day, switching between the
 * completion block and the countdown block.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoginBonusTextController : MonoBehaviour
{
    [SerializeField]
    private Text _loginText;

    [SerializeField]
    private Text _daysText;

    [SerializeField]
    private Text _receiveText;

    [SerializeField]
    private GameObject _completeObj;

    [SerializeField]
    private GameObject _incompleteObj;

    [SerializeField]
    private Text _completionTitle;

    [SerializeField]
    private Text _completionMessage;

    public void ShowText(int rewardDay, int currentDay)
    {
        // A negative day, such as the -1 sent by FeaturedLoginBonusController, means nothing
        // featured is left; equal days mean the reward is today's.
        var receivedAll = rewardDay < 0;
        var receivedToday = rewardDay == currentDay;

        SetTextsEnabled(receivedAll);

        if (receivedAll)
        {
            _completionTitle.text = BBLocalization.Get("ui_login_bonus_complete_grats");
            _completionMessage.text = BBLocalization.Get("ui_login_bonus_received_all");
        }
        else if (receivedToday)
        {
            _loginText.text = string.Empty;
            _daysText.text = BBLocalization.Get("ui_login_bonus_grats");
            _receiveText.text = BBLocalization.Get("ui_login_bonus_received");
        }
        else
        {
            _loginText.text = BBLocalization.Get("ui_login_bonus_login");
            _receiveText.text = BBLocalization.Get("ui_login_bonus_to_receive");
            // Days still to go, plus an "s" argument for the plural. Reward day 7 with current day
            // 4 gives 3 and "s"; day 5 gives 1 and no suffix.
            var daysUntilNextReward = (rewardDay - currentDay);
            var ends = BBLocalization.Get("ui_login_bonus_days");
            _daysText.text = string.Format(ends, daysUntilNextReward, daysUntilNextReward > 1 ? "s" : string.Empty);
        }
    }

    private void SetTextsEnabled(bool receivedAll)
    {
        _completeObj.SetActive(receivedAll);
        _incompleteObj.SetActive(!receivedAll);
    }
}
