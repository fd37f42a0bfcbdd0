/*
 * Button wrapper that passes itself to the Init callback on click, so the handler can read its
 * public state. SetSelected shows selection by making the button non-interactable.
 */
using UnityEngine;
using System;

public class StateSwitchButton : MonoBehaviour
{
    [SerializeField]
    private BBButton switchButton;
    public int state;
    Action<StateSwitchButton> onClick;

    public virtual void Init (Action<StateSwitchButton> onClick)
    {
        this.onClick = onClick;
    }

    public virtual void SetSelected (bool flag)
    {
        switchButton.interactable = !flag;
    }

    public void OnClick ()
    {
        if (onClick != null)
        {
            onClick (this);
        }
    }
}
