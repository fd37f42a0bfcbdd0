/*
 * Adds a countdown to its label. It runs to the series end when the event belongs to a series, and
 * to the event's own end otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuildEventTimer : MonoBehaviour
{
    public Text _timerLabel;

    public void Init(EventStatus.Event evt, double interval)
    {
        var timerController = _timerLabel.gameObject.AddComponent<TimerLabelController>();
        timerController.Init(interval, _timerLabel);
        timerController.StartTimer(evt.SeriesId.HasValue ? evt.SeriesEndAt : evt.EndAt);
    }
}
