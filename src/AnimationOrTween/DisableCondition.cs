namespace AnimationOrTween
{
    /// <summary>
    /// Describes when the target game object should be disabled
    /// </summary>

    public enum DisableCondition
    {
        /// <summary>
        /// The signs match Direction, where -1 is reverse and 1 is forward.
        /// </summary>
        DisableAfterReverse = -1,
        DoNotDisable = 0,
        DisableAfterForward = 1,
    }
}
