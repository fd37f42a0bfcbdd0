/*
 * Shows the countdown to the end of the current daily achievement period in the attached Text. It
 * does this through an added TimerLabelController that targets the daily start time plus one day.
 * The timer is rerun on every Gamer change, and a localized expired text appears when the period
 * has ended or no gamer is available.
 */
using UnityEngine;
using UnityEngine.UI;

using BridaFen.Common;

[RequireComponent(typeof (Text))]
public class DailyAchievementTimer : MonoBehaviour {
    private const double EventTimerInterval = 10000;
    private Text _text;
    private TimerLabelController _timer;

    private void Start() {
        _text = GetComponent<Text>();
        _text.text = string.Empty;

        _timer = gameObject.AddComponent<TimerLabelController>();
        _timer.Init(EventTimerInterval, _text);
        _timer.OnTimeExpired += HandleTimerExpired;
        UpdateTimer(SuperNovaModelManager.Instance.Get<Gamer>());

        // Watches for Gamer changes so that a new daily period restarts the countdown.
        StartCoroutine((SuperNovaModelManager.Instance as BB2SupernovaModelHandler).OnChange<Gamer>(0f, UpdateTimer));
    }

    private void UpdateTimer(Gamer gamer) {
        if (gamer != null && !gamer.IsDailyAchievementExpired) {
            _timer.StartTimer(gamer.DailyAchievementStartAt + Const.DayInSeconds);
        } else {
            HandleTimerExpired();
        }
    }

    private void HandleTimerExpired() {
        _text.text = BBLocalization.Get("ui_daily_achievement_expired");
    }
}
