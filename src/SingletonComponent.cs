/// <summary>
/// The Vellenex classes' name for the game's one Singleton&lt;T&gt;, with its instance as
/// `instance`.
/// </summary>
public class SingletonComponent<T> : Singleton<T> where T : class
{
	public static T instance
	{
		get { return Instance; }
	}
}
