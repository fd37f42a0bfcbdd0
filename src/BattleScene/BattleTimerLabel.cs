/*
 * Counts down whole seconds on two labels. In the last three seconds it colours the static label
 * with warningColor and plays the "timerscale" state, and at zero it calls the zero callback and
 * clears itself. The coroutine is started and stopped by its name string, which is what lets
 * StopCoroutine cancel it.
 */
using System;
using System.Collections;
using UnityEngine;

namespace BattleScene
{
    public class BattleTimerLabel : MonoBehaviour
    {
        public UILabel staticLabel;
        public UILabel animatedLabel;

        public Animator animator;

        public Color warningColor;

        private float count = 0;

        private Action zeroCallback;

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

            // Clearing the callback here means StopCountDown also discards it, so SetZeroTrigger
            // has to be called again after any stop or timeout.
            zeroCallback = null;
        }

        public IEnumerator CountDown()
        {
            // The value is decremented before the test, so StartCountDown(5) shows 4, 3, 2 and 1
            // for one second each and then times out. A start value of 1 or less times out at
            // once.
            while ((count -= 1) > 0)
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
            staticLabel.text = "Waiting for opponent";
            staticLabel.color = Color.white;

            animatedLabel.text = string.Empty;
        }

        private void ExecuteTimeout()
        {
            if (zeroCallback != null)
            {
                // The callback fires once, before StopCountDown clears the labels and the
                // callback.
                zeroCallback();
            }

            StopCountDown();
        }
    }
}
