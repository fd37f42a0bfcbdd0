// Stand-in for Unity's smaller services: Random, ScriptableObject, Profiler, Gizmos, GUI and GUIUtility
// (editor/debug drawing: nothing is drawn), Social (no game service here: the local user is not
// signed in, reports fail), and AndroidJavaClass/AndroidJavaObject (no Java VM: calls do nothing
// and return the plain value).
using System;

namespace UnityEngine
{
	public static class Random
	{
		static readonly System.Random rng = new System.Random();

		/// <summary>min inclusive, max exclusive (max when min == max).</summary>
		public static int Range(int min, int max)
		{
			return max <= min ? min : rng.Next(min, max);
		}

		/// <summary>min and max inclusive.</summary>
		public static float Range(float min, float max)
		{
			return min + (float)rng.NextDouble() * (max - min);
		}
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}

		public static ScriptableObject CreateInstance(Type type)
		{
			var o = (ScriptableObject)Activator.CreateInstance(type, true);
			foreach (var message in new[] { "Awake", "OnEnable" })
			{
				var m = type.GetMethod(message, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				m?.Invoke(o, null);
			}
			return o;
		}
	}

	public interface ILogger
	{
		void LogException(Exception exception);
	}

	internal class Logger : ILogger
	{
		public void LogException(Exception exception)
		{
			Debug.LogException(exception);
		}
	}

	public static class Profiler
	{
		public static int GetRuntimeMemorySize(Object o)
		{
			return o is Texture t ? t.width * t.height * 4 : 0;
		}
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}

	public static class GUI
	{
		public static Color color { get; set; } = Color.white;
		public static void Label(Rect position, string text) { }
		public static void DrawTexture(Rect position, Texture image) { }

		/// <summary>There is no pointer here, so a GUI button is never clicked.</summary>
		public static bool Button(Rect position, string text)
		{
			return false;
		}
	}

	public static class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { }
	}

	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args)
		{
		}

		public void Call(string methodName, params object[] args) { }
		public T Call<T>(string methodName, params object[] args) { return default(T); }
		public void CallStatic(string methodName, params object[] args) { }
		public T CallStatic<T>(string methodName, params object[] args) { return default(T); }
		public T Get<T>(string fieldName) { return default(T); }
		public T GetStatic<T>(string fieldName) { return default(T); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}

	public static class Social
	{
		static readonly SocialPlatforms.LocalUser user = new SocialPlatforms.LocalUser();

		public static SocialPlatforms.ILocalUser localUser
		{
			get { return user; }
		}

		public static SocialPlatforms.IAchievement CreateAchievement()
		{
			return new SocialPlatforms.Achievement();
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			callback?.Invoke(false);
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			callback?.Invoke(false);
		}

		public static void ShowLeaderboardUI() { }
		public static void ShowAchievementsUI() { }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface IAchievement
	{
		string id { get; set; }
		double percentCompleted { get; set; }
		bool completed { get; }
		void ReportProgress(Action<bool> callback);
	}

	/// <summary>No game service here: signing in fails.</summary>
	internal class LocalUser : ILocalUser
	{
		public bool authenticated
		{
			get { return false; }
		}

		public void Authenticate(Action<bool> callback)
		{
			callback?.Invoke(false);
		}
	}

	internal class Achievement : IAchievement
	{
		public string id { get; set; }
		public double percentCompleted { get; set; }

		public bool completed
		{
			get { return false; }
		}

		public void ReportProgress(Action<bool> callback)
		{
			Social.ReportProgress(id, percentCompleted, callback);
		}
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	// Imported by the game; nothing from it is used.
	internal static class GameCenterPlatform
	{
	}
}

namespace UnityEngine.Assertions
{
	// Imported by the game; nothing from it is used (its Assert calls are the game's own BridaFen.Assert).
	internal static class AssertionsNamespace
	{
	}
}

namespace UnityEngine.Serialization
{
	// Imported by the game; nothing from it is used.
	internal static class SerializationNamespace
	{
	}
}

namespace UnityEngine.SceneManagement
{
	// Imported by the game; scenes load through Application.LoadLevel*.
	internal static class SceneManagementNamespace
	{
	}
}

namespace UnityEngine.Rendering
{
	// Imported by the game; nothing from it is used.
	internal static class RenderingNamespace
	{
	}
}

namespace UnityEngine.Networking.Types
{
	// Imported by the game; nothing from it is used.
	internal static class NetworkingTypesNamespace
	{
	}
}
