/*
 * Names the MonoBehaviour lifecycle callbacks a watcher can report, from Awake through Destroy.
 */
namespace BridaFen.Vellenex
{
    /// <summary>
    /// (Monobehaviourの)Unity標準EventTypeに関する列挙体
    /// </summary>
    public enum UnityEventType
    {
        Start,
        Awake,
        Enable,
        Disable,
        BecomeVisible,
        BecomeInvisible,
        Destroy
    }
}
