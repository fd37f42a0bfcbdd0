namespace AnimationOrTween
{
    /// <summary>
    /// What to do when the target tween gets triggered by some condition (like a mouse hover)
    /// </summary>

    public enum Trigger
    {
        /// <summary>
        /// The True and False variants fire only on that state of the event, while the plain
        /// variants fire on both.
        /// </summary>
        OnClick,
        OnHover,
        OnPress,
        OnHoverTrue,
        OnHoverFalse,
        OnPressTrue,
        OnPressFalse,
        OnActivate,
        OnActivateTrue,
        OnActivateFalse,
        OnDoubleClick,
        OnSelect,
        OnSelectTrue,
        OnSelectFalse
    }
}
