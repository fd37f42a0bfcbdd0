namespace DeepLink
{
    /// <summary>
    /// The platform's deep-link plug-in.
    /// </summary>
    public interface IDeepLink
    {
        void CheckAndNotifyAdjust();
    }
}
