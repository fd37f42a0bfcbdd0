namespace BridaFen.Common.Singleton
{
    /// <summary>
    /// The common library's name for the game's one Singleton&lt;T&gt;; its callers read the
    /// instance as `instance`.
    /// </summary>
    public class Singleton<T> : global::Singleton<T> where T : class
    {
        public static T instance
        {
            get { return Instance; }
        }
    }
}
