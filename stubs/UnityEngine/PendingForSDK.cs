// Stand-in for UnityEngine types the SDK stand-ins need that the engine stand-in does not have yet
// (to be deduplicated with the engine stand-in at merge).
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
	}

	/// <summary>A Java class of the Android player; there is no Java here, so calls do nothing and return the plain value.</summary>
	public class AndroidJavaClass
	{
		public AndroidJavaClass(string className)
		{
		}

		public void CallStatic(string methodName, params object[] args)
		{
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			return default(T);
		}
	}
}
