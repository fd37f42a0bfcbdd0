/*
 * Defines which UI component events are reported and, separately, which argument type accompanies
 * each.
 */
namespace BridaFen.Vellenex
{
    /// <summary>
    ///　ボタン、入力欄などのUGuiに関するイベント
    /// </summary>
    public enum UnityUIEventType
    {
        OnClick,
        OnValueChanged,
        OnEndEdit,
        
        /// <summary>
        /// Raised when a watcher's computed interactable state flips.
        /// </summary>
        OnInteractable,
        OnNonInteractable
    }


    /// <summary>
    /// UnityUIのイベント引数の種別
    /// </summary>
    public enum UnityUIEventValueType
    {
        Void,
        Boolean,
        Float,
        Vector2,
        String
    }
}
