/// <summary>
/// The cut-in handlers' name for the game's one Singleton&lt;T&gt;: both share its instance.
/// </summary>
public class SingletonMonoBehaviour<T> : Singleton<T> where T : class
{
}
