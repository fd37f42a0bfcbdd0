/*
 * Lists custom watcher event kinds: click, four swipe directions, moving, resizing and refresh.
 */
namespace BridaFen.Vellenex
{
    /// <summary>
    /// Custom Watcherで使用するイベント種別
    /// </summary>
    public enum CustomEventType
    {
        OnClick,
        OnSwipeUp,
        OnSwipeRight,
        OnSwipeDown,
        OnSwipeLeft,
        Moving,
        Resizing,
        Refresh
    }
}
