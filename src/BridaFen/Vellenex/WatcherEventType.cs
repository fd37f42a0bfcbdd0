/*
 * Classifies a watcher event by source: creation, Unity, custom, UI, or destruction.
 */
namespace BridaFen.Vellenex
{
    /// <summary>
    /// Watcherのどの事象を対象にしているのかを示す列挙体
    /// </summary>
    public enum WatcherEventType
    {
        Create,
        Unity,
        Custom,
        UnityUI,
        Destroy
    }
}
