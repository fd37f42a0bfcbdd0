namespace AnimationOrTween
{
    /// <summary>
    /// Describes where the animation should be going
    /// </summary>

    public enum Direction
    {
        /// <summary>
        /// The values are signed so they can act as a direction multiplier of -1, 0 or 1.
        /// </summary>
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }
}
