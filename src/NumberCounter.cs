/*
 * Counter widget that steps by changeDelta between inclusive caps. A step must pass the range
 * check, then the optional validate callback, before the value changes. onChange then receives the
 * delta and the view refreshes. Each button is enabled only while the value is strictly inside the
 * cap on its side and validation approves a step that way. Init must run before the buttons are
 * used.
 */
using UnityEngine.UI;
using UnityEngine;
using System;

public class NumberCounter : MonoBehaviour
{
    [SerializeField] private Text counterText;
    [SerializeField] private Button incButton;
    [SerializeField] private Button decButton;

    int currentCounter;
    int changeDelta;

    int lowerCap;
    int upperCap;

    Func<int, bool> validateChange;
    Action<int> onChange;

    public void Init (int defaultCount, int changeDelta, int lower, int upper, Func<int,bool> validate, Action<int> change)
    {
        validateChange = validate;
        onChange = change;

        currentCounter = defaultCount;
        this.changeDelta = changeDelta;

        lowerCap = lower;
        upperCap = upper;

        UpdateView ();
    }

    /// <summary>
    /// Replaces the value and caps without validation or onChange; only the view is refreshed.
    /// </summary>
    public void UpdateValues (int current, int lower, int upper)
    {
        currentCounter = current;

        lowerCap = lower;
        upperCap = upper;

        UpdateView ();
    }

    public void OnIncrement ()
    {
        TryChangeCounter (changeDelta);
    }

    public void OnDecrement ()
    {
        TryChangeCounter (-changeDelta);
    }

    void TryChangeCounter (int delta)
    {
        // Example: current 4, delta 2, caps 0 to 5 gives 6, which is above 5, so nothing changes
        // and no sound plays.
        int newCounter = delta + currentCounter;

        if (newCounter >= lowerCap && newCounter <= upperCap)
        {
            // The sound plays once the range check passes, even if the validate callback then
            // rejects the step.
            BridaFen.MVP.Singleton<SoundManager>.Instance.PlaySoundEffect (SoundManager.SoundEffect.OK);
            ValidateAndSetCounter (delta);
        }
    }

    void ValidateAndSetCounter (int delta)
    {
        if (validateChange != null)
        {
            if (validateChange (delta))
            {
                ChangeCounterWithDelta (delta);
            }
        }
        else
        {
            ChangeCounterWithDelta (delta);
        }
    }

    void ChangeCounterWithDelta (int delta)
    {
        // onChange gets the delta, not the new total.
        currentCounter += delta;
        if (onChange != null)
        {
            onChange (delta);
        }
        UpdateView ();
    }

    public void UpdateView ()
    {
        counterText.text = currentCounter.ToString ();

        // Compares the current value to the caps, not the value after one step, so with lower 0,
        // delta 5 and current 3 the button stays enabled while TryChangeCounter rejects the step.
        bool decEnabled = currentCounter > lowerCap;
        bool incEnabled = currentCounter < upperCap;

        if (validateChange != null)
        {
            decEnabled = decEnabled && validateChange (-changeDelta);
            incEnabled = incEnabled && validateChange (changeDelta);
        }

        decButton.interactable = decEnabled;
        incButton.interactable = incEnabled;
    }
}
