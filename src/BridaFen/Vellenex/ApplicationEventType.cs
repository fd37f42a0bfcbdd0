/*
 * Enumerates application lifecycle changes: start, focus gained or lost, pause toggles, and quit.
 */
namespace BridaFen.Vellenex
{
    /// <summary>
    /// アプリケーションのフォーカス切り替え状況のイベント
    /// </summary>
    public enum ApplicationEventType
    {
        Start,
        FocusOn,
        FocusOff,
        PauseOn,
        PauseOff,
        Quit,
    }
}
