/*
 * A button that reports press, release and repeated triggers while held down. Init sets the
 * timings and callbacks and must run before presses are used. An accepted press plays the sound,
 * calls onPress and starts a coroutine. After triggerDelay the coroutine calls onTrigger, then
 * repeats it every updateInterval while the button is held (or only once if triggerOnce is set).
 * Release stops the coroutine and calls onRelease.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using System.Collections;

public class LongPressButton : Button, IPointerUpHandler, IPointerDownHandler, IEventSystemHandler
{
    [SerializeField]
    bool mute;

    [SerializeField]
    SoundManager.SoundEffect soundEffect;

    bool _skipTimeValidation;
    Action _onTrigger;
    Action _onPress;
    Action _onRelease;
    bool _triggerOnce;
    float _triggerDelay;
    float _updateInteval;
    bool isPressed;
    float _lastPressTime;

    public void Init(float triggerDelay, float updateInterval, Action onTrigger, Action onPress = null, Action onRelease = null, bool triggerOnce = false, bool skipTimeValidation = false)
    {
        _triggerDelay = triggerDelay;
        _updateInteval = updateInterval;
        _triggerOnce = triggerOnce;
        _onTrigger = onTrigger;
        _onPress = onPress;
        _onRelease = onRelease;
        _skipTimeValidation = skipTimeValidation;
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        OnPress();
        // base.OnPointerDown is called only with real event data.
        if (eventData != null) {
            base.OnPointerDown(eventData);
        }
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        OnRelease();
        base.OnPointerUp(eventData);
    }

    public void ForceButtonRelease()
    {
        // Sends a synthetic pointer-up through the event system, which runs OnPointerUp and so
        // OnRelease.
        PointerEventData pointerData = new PointerEventData(EventSystem.current);
        ExecuteEvents.Execute<IPointerUpHandler>(gameObject, pointerData, ExecuteEvents.pointerUpHandler);
    }

    void OnPress()
    {
        // A press within Const.ClickRestrictTime of the last accepted press is dropped unless
        // skipTimeValidation is set. A dropped press leaves isPressed false, so its release does
        // nothing.
        if (!_skipTimeValidation && Time.time - _lastPressTime < Const.ClickRestrictTime) {
            return;
        }

        _lastPressTime = Time.time;
        PlaySE();
        isPressed = true;

        if (_onPress != null) {
            _onPress();
        }

        // The coroutine is started by name so that StopCoroutine with the same name in OnRelease
        // can stop it.
        StartCoroutine("StartTrigger");
    }

    void OnRelease()
    {
        // Only a press that was accepted gets a release callback and a coroutine stop.
        if (isPressed) {
            isPressed = false;
            StopCoroutine("StartTrigger");

            if (_onRelease != null) {
                _onRelease();
            }
        }
    }

    IEnumerator StartTrigger()
    {
        // With a delay of 0.2 and an interval of 0.1, holding for half a second fires at about
        // 0.2, 0.3 and 0.4 seconds.
        yield return new WaitForSeconds(_triggerDelay);

        while (isPressed) {
            if (_onTrigger != null) {
                _onTrigger();
            }

            if (_triggerOnce) {
                break;
            }

            yield return new WaitForSeconds(_updateInteval);
        }
    }

    void PlaySE()
    {
        if (!mute) {
            SoundManager.Instance.PlaySoundEffect(soundEffect, 0f);
        }
    }
}
