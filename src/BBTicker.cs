using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using BridaFen.Supernova.Client;

/// <summary>
/// Counts down to a server time in the Text on this object, once a second. With a
/// localizedTextKey the remaining time goes into that text's {0}. When the time is reached the
/// callback runs once.
/// </summary>
public class BBTicker : MonoBehaviour
{
	public string localizedTextKey;

	private Coroutine running;

	public void StartTicker(DateTime endTime, Action onFinished)
	{
		if (running != null)
		{
			StopCoroutine(running);
		}
		running = StartCoroutine(Tick(endTime, onFinished));
	}

	private IEnumerator Tick(DateTime endTime, Action onFinished)
	{
		Text text = GetComponent<Text>();
		while (true)
		{
			long remaining = (long)Math.Ceiling((endTime - ServerTime.CurrentServerTime).TotalSeconds);
			if (remaining < 0)
			{
				remaining = 0;
			}
			string time = TimerLabelController.FormatRemaining(remaining);
			if (text != null)
			{
				text.text = string.IsNullOrEmpty(localizedTextKey) ? time : string.Format(BBLocalization.Get(localizedTextKey), time);
			}
			if (remaining == 0)
			{
				running = null;
				if (onFinished != null)
				{
					onFinished();
				}
				yield break;
			}
			yield return new WaitForSeconds(1f);
		}
	}
}
