namespace AnimationOrTween
{
    /// <summary>
    /// Describes when the target game object should be enabled before the tween begins.
    /// </summary>

    public enum EnableCondition
    {
        /// <summary>
        /// Zero leaves the object's active state alone before the tween plays.
        /// </summary>
        DoNothing = 0,
        EnableThenPlay = 1,
    }
}
