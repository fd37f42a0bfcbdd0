/*
 * Slides a UI container between its starting bottom anchor offset and a configured offset each
 * time the toggle button is pressed, flipping an arrow animation to match. Move tweens the
 * anchor's absolute value linearly over 0.2 seconds and sets a flag. While that flag is set,
 * presses do not change the state. Listeners to OnToggleCommanderDetails receive the new expanded
 * state on every accepted press.
 */
using System;
using System.Collections;
using UnityEngine;

public class BattleSelector : MonoBehaviour
{
    public UIWidget container;

    public bool Expanded { get; private set; }

    public Animator arrowAnimator;

    public int bottomAnchorMovement;

    int origBottomAnchorAbsolute;

    bool animating = false;

    public event Action<bool> OnToggleCommanderDetails;


    void Start()
    {
        // Captured in Start so that collapsing can restore the layout's original offset.
        origBottomAnchorAbsolute = container.bottomAnchor.absolute;
    }

    public void OnToggleButtonClick()
    {
        if (!animating)
        {
            if (Expanded)
            {
                StartCoroutine(Move(origBottomAnchorAbsolute));
                arrowAnimator.CrossFade("default", 0);
                Expanded = false;
            }
            else
            {
                StartCoroutine(Move(bottomAnchorMovement));
                arrowAnimator.CrossFade("flip", 0);
                Expanded = true;
            }
            OnToggleCommanderDetails(Expanded);
        }
        // HACK : keeps the stage instruction panel from being covered by the battle selector
        container.bottomAnchor.absolute = 150;   // hacking it to be 150

    }

    IEnumerator Move(int targetValue)
    {
        animating = true;

        var parms = new Holoville.HOTween.TweenParms();
        parms.Prop("absolute", targetValue);
        parms.Ease(Holoville.HOTween.EaseType.Linear);
        var tweener = Holoville.HOTween.HOTween.To(container.bottomAnchor, .2f, parms);
        yield return StartCoroutine(tweener.WaitForCompletion());

        animating = false;
    }
}
