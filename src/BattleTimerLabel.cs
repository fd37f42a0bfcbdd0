/*
 * Shows a per-second countdown on two labels. For the last three seconds the static label turns
 * the warning colour and a scale animation plays. When the count runs out, the SetZeroTrigger
 * callback runs once, and StopCountDown then clears the labels and the callback, so it must be set
 * again for each countdown. The coroutine is started by name so StopCountDown can stop it.
 */
using System;
using System.Collections;
using UnityEngine;

public class BattleTimerLabel : MonoBehaviour
{
    public UILabel staticLabel;
    public UILabel animatedLabel;
    public Animator animator;
    public Color warningColor;

    float count;

    Action zeroCallback;

    public void StartCountDown(float count)
    {
        this.count = count;
        StartCoroutine("CountDown");
    }

    public void StopCountDown()
    {
        StopCoroutine("CountDown");
        count = 0;

        staticLabel.text = string.Empty;
        animatedLabel.text = string.Empty;

        zeroCallback = null;
    }

    public IEnumerator CountDown()
    {
        // The count is decremented before it is shown, so StartCountDown(10) shows 9 down to 1
        // with one second between. A start of 1 or less times out at once.
        while (--count > 0)
        {
            staticLabel.text = count.ToString();
            animatedLabel.text = count.ToString();
            if (count <= 3)
            {
                staticLabel.color = warningColor;
                animator.CrossFade("timerscale", 0);
            }
            else
            {
                staticLabel.color = Color.white;
            }
            yield return new WaitForSeconds(1);
        }

        ExecuteTimeout();
    }

    public void SetZeroTrigger(Action callback)
    {
        zeroCallback = callback;
    }

    public void ShowWaitMessage()
    {
        staticLabel.text = Localization.instance.Get("popup_title_wait_for_opponent");
        staticLabel.color = Color.white;
        animatedLabel.text = string.Empty;
    }

    void ExecuteTimeout()
    {
        if(zeroCallback != null)
        {
            zeroCallback();
        }

        StopCountDown();
    }
}
