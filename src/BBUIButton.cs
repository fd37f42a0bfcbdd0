/*
 * Extends NGUI's UIButton with a press callback list, label recoloring on press, a click sound, a
 * one-second guard against repeated clicks, and a selected state that holds the pressed tint.
 * While selected, presses are ignored, so neither onPress nor the base press tween runs. Hover is
 * overridden with an empty body, so hovering changes no color.
 */
using BridaFen;
using System.Collections.Generic;
using UnityEngine;
using BridaFen.UIStack;

public class BBUIButton : UIButton
{
    /// <summary>
    /// Minimum seconds between accepted clicks, measured with Time.time.
    /// </summary>
    private const float TapRestrictTime = 1.0f;

	public List<EventDelegate> onPress;
    public UILabel label;
    public bool applyLabelColor;
    public SoundManager.SoundEffect soundEffect;
    public bool mute;
    public Color labelPressedColor = new Color(0.7176471f, 0.6392157f, 0.48235294f, 1f);
    public Color labelDisabledColor = Color.grey;

    private bool isPressed;
    private bool selected;
    private float lastClickTime;

    /// <summary>
    /// Color.clear means the resting label color is not yet captured; OnEnable fills it from the
    /// label on first enable.
    /// </summary>
    private Color labelNormalColor = Color.clear;
    
    public bool IsPressed
    {
        get
        {
            return isPressed;
        }
    }

    protected override void OnPress (bool isPressed)
    {
        // Stored before the enabled and selected checks, so IsPressed follows the pointer even
        // when the press is otherwise ignored.
        this.isPressed = isPressed;

        if (isEnabled && !selected)
        {
            // Runs on both press and release, with nothing passed to tell the two apart.
            EventDelegate.Execute (onPress);
            base.OnPress (isPressed);
            if (label != null && applyLabelColor)
            {
                if (isPressed)
                {
                    label.color = labelPressedColor;
                }
                else
                {
                    label.color = labelNormalColor;
                }
            }
        }
    }

    protected override void OnClick ()
    {
        // Clicks within one second of the last accepted one are dropped; clicks at 3.0, 3.5 and
        // 4.1 s pass at 3.0 and 4.1 only. The timestamp is taken before the enabled check.
        if (Time.time - lastClickTime < TapRestrictTime) {
            return;
        }

        lastClickTime = Time.time;

        if (isEnabled && !mute)
        {
	        Singleton<SoundManager>.Instance.PlaySoundEffect(soundEffect);
		}
        base.OnClick ();
    }

    public void RefreshMColor()
    {
        UIWidget widget = gameObject.GetComponent <UIWidget> ();
        if (widget != null)
        {
            // Copies the widget's current color into the inherited mColor field.
            mColor = widget.color;
        }
    }

    public void SetSelected(bool selected)
    {
        this.selected = selected;
        if (this.selected)
        {
            // pressed and defaultColor are the inherited tint colors, tweened to over 0.15
            // seconds.
            ChangeColor(false, pressed);
        }
        else
        {
            ChangeColor(false, defaultColor);
        }
    }

    protected override void OnHover (bool isOver)
    {
        
    }

    protected override void OnEnable ()
    {
        base.OnEnable ();
        if (label != null)
        {
            if (labelNormalColor == Color.clear)
            {
                labelNormalColor = label.color;
            }

            if (isEnabled)
            {
                label.color = labelNormalColor;
            }
            else
            {
                label.color = labelDisabledColor;
            }
        }
    }

    public void ChangeColor (bool immediate, Color color)
    {
        if (!tweenTarget)
        {
            return;
        }
        
        // Calls Init once if the button has not started yet, so the tween target is set up before
        // the first tween.
        if (!mStarted)
        {
            mStarted = true;
            Init();
        }
        
        TweenColor tc = TweenColor.Begin(tweenTarget, 0.15f, color);
        
        if (tc != null)
        {
            // An immediate change jumps to the final color and disables the tween so it stops
            // animating.
            if (immediate)
            {
                tc.value = color;
                tc.enabled = false;
            }
        }
    }
}
