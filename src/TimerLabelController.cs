using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using BridaFen.Supernova.Client;

/// <summary>
/// Counts down to a server time in its Text, refreshed every interval milliseconds, and raises
/// OnTimeExpired once when the time is reached.
/// </summary>
public class TimerLabelController : MonoBehaviour
{
	public event Action OnTimeExpired;

	private double interval = 1000d;
	private Text label;
	private long endAt;
	private Coroutine running;

	/// <summary>
	/// interval is in milliseconds; without a label the Text on this object is used.
	/// </summary>
	public void Init(double interval, Text label = null)
	{
		this.interval = interval;
		this.label = label;
	}

	/// <summary>
	/// Starts (or restarts) the countdown to endAt, a server unix time in seconds.
	/// </summary>
	public void StartTimer(long endAt)
	{
		this.endAt = endAt;
		if (running != null)
		{
			StopCoroutine(running);
		}
		running = StartCoroutine(CountDown());
	}

	private IEnumerator CountDown()
	{
		while (true)
		{
			long remaining = endAt - ServerTime.CurrentServerUnixTime;
			if (remaining <= 0)
			{
				SetText(FormatRemaining(0));
				running = null;
				if (OnTimeExpired != null)
				{
					OnTimeExpired();
				}
				yield break;
			}
			SetText(FormatRemaining(remaining));
			yield return new WaitForSeconds((float)(interval / 1000d));
		}
	}

	private void SetText(string value)
	{
		if (label == null)
		{
			label = GetComponent<Text>();
		}
		if (label != null)
		{
			label.text = value;
		}
	}

	/// <summary>
	/// "hh:mm:ss", with the days in front past one day: 90061 seconds gives "1d 01:01:01".
	/// </summary>
	public static string FormatRemaining(long seconds)
	{
		TimeSpan span = TimeSpan.FromSeconds(seconds);
		string time = string.Format("{0:00}:{1:00}:{2:00}", span.Hours, span.Minutes, span.Seconds);
		return span.Days > 0 ? string.Format("{0}d {1}", span.Days, time) : time;
	}
}
