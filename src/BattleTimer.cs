/*
 * Counts whole seconds down on a label from a coroutine that is started and stopped by name. The
 * pause flag makes it poll without counting. At zero, the callback from SetZeroTrigger runs, then
 * StopCountDown clears the label and the callback, so it must be set again before each run.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BattleTimer : MonoBehaviour
{
	public Text staticLabel;
	public Color warningColor;

	private float count;
	private Action zeroCallback;

	private bool isPausing;

	public void StartCountDown(float count)
	{
		this.count = count;
		this.isPausing = false;

		StartCoroutine("CountDown");
	}

	public void StopCountDown()
	{
		StopCoroutine("CountDown");
		this.count = 0.0f;

		// Initialize UI.
		staticLabel.text = string.Empty;
		this.zeroCallback = null;
	}

	public void PauseCountDown()
	{
		this.isPausing = true;
	}

	public void ResumeCountDown()
	{
		this.isPausing = false;
	}

	public IEnumerator CountDown()
	{
		while(true)
		{
			if(this.isPausing)
			{
				// While paused, count stays unchanged and the flag is checked every 0.1 seconds.
				yield return new WaitForSeconds(0.1f);
			}
			else
			{
				// The count drops before it is first shown, so starting at 10 shows 9 at once and
				// times out about 9 seconds later.
				--count;

				if(count <= 0.0f)
				{
					break;
				}

				// Show count.
				staticLabel.text = count.ToString();
				// The label turns the warning color at 3 or below.
				staticLabel.color = (count > 3.0f) ? Color.white : warningColor;

				// 1 second wait.
				yield return new WaitForSeconds(1.0f);
			}
		}

		this.ExecuteTimeout();
	}

	public void SetZeroTrigger(Action callback)
	{
		this.zeroCallback = callback;
	}

	public void ShowWaitMessage()
	{
		this.staticLabel.text = BBLocalization.Get("popup_title_wait_for_opponent", null);
		this.staticLabel.color = Color.white;
	}

	// Private.
	private void ExecuteTimeout()
	{
		if(this.zeroCallback != null)
		{
			this.zeroCallback();
		}

		this.StopCountDown();
	}
}
