namespace BridaFen.MVP
{
    /// <summary>
    /// The MVP classes' name for the game's one Singleton&lt;T&gt;: both share its instance.
    /// </summary>
    public class Singleton<T> : global::Singleton<T> where T : class
    {
    }
}
