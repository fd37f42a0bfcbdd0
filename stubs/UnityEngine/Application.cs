// Stand-in for Unity's Application, Time, Debug, PlayerPrefs and Resources (the engine is not
// rebuilt). Levels load through Engine's scene table; PlayerPrefs are kept in a file under
// persistentDataPath; Resources.Load gives blank placeholders, as the art is not in this tree.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Application
	{
		static string dataRoot;

		/// <summary>The folder that stands for the device's storage; the host may set it.</summary>
		public static string DataRoot
		{
			get
			{
				if (dataRoot == null)
				{
					dataRoot = Path.Combine(Path.GetTempPath(), "game-run");
				}
				Directory.CreateDirectory(dataRoot);
				return dataRoot;
			}
			set { dataRoot = value; }
		}

		public static string persistentDataPath
		{
			get { return DataRoot; }
		}

		public static string temporaryCachePath
		{
			get { var p = Path.Combine(DataRoot, "cache"); Directory.CreateDirectory(p); return p; }
		}

		public static string streamingAssetsPath
		{
			get { return Path.Combine(DataRoot, "StreamingAssets"); }
		}

		public static string dataPath
		{
			get { return DataRoot; }
		}

		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;

		public static bool isEditor
		{
			get { return true; }
		}

		public static bool isPlaying
		{
			get { return true; }
		}

		public static bool isMobilePlatform
		{
			get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; }
		}

		public static string version { get; set; } = "1.0.0";

		public static string unityVersion
		{
			get { return "stand-in"; }
		}

		public static string identifier { get; set; } = "com.example.game";

		public static string bundleIdentifier
		{
			get { return identifier; }
		}

		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static int targetFrameRate { get; set; } = 30;

		public static bool runInBackground { get; set; }

		public static string loadedLevelName { get; private set; } = "";

		public static bool isLoadingLevel
		{
			get { return Engine.IsLoading; }
		}

		/// <summary>The URLs the game asked the device to open (there is no browser here).</summary>
		public static readonly List<string> OpenedUrls = new List<string>();

		internal static void ResetLevel()
		{
			loadedLevelName = "";
			OpenedUrls.Clear();
		}

		public static void LoadLevel(string name)
		{
			loadedLevelName = name;
			Engine.LoadScene(name, false);
		}

		public static void LoadLevelAdditive(string name)
		{
			Engine.LoadScene(name, true);
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			var op = new AsyncOperation(() => LoadLevel(name));
			Engine.QueueLoad(op);
			return op;
		}

		public static AsyncOperation LoadLevelAdditiveAsync(string name)
		{
			var op = new AsyncOperation(() => LoadLevelAdditive(name));
			Engine.QueueLoad(op);
			return op;
		}

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			Engine.QuitRequested = true;
		}

		/// <summary>A screen capture: there is no screen, so nothing is written.</summary>
		public static void CaptureScreenshot(string filename)
		{
			Debug.Log("Application.CaptureScreenshot " + filename);
		}

		public static void OpenURL(string url)
		{
			Debug.Log("Application.OpenURL " + url);
			OpenedUrls.Add(url);
		}

		public static event LogCallback logMessageReceived;

		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		public static void RegisterLogCallback(LogCallback handler)
		{
			logMessageReceived += handler;
		}

		internal static void RaiseLog(string message, LogType type)
		{
			logMessageReceived?.Invoke(message, "", type);
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
		LinuxEditor = 16,
		WebGLPlayer = 17
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public enum LogType
	{
		Error,
		Assert,
		Warning,
		Log,
		Exception
	}

	public static class Time
	{
		static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();

		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }
		public static float timeSinceLevelLoad { get { return time; } }
		public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }

		internal static void BeginFrame(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			unscaledTime += dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
		}

		internal static void Reset()
		{
			time = 0f;
			unscaledTime = 0f;
			frameCount = 0;
			deltaTime = 0f;
			unscaledDeltaTime = 0f;
		}
	}

	public static class Debug
	{
		public static bool isDebugBuild
		{
			get { return true; }
		}

		public static ILogger unityLogger { get; } = new Logger();

		static void Write(string prefix, object message, LogType type)
		{
			var text = message == null ? "Null" : message.ToString();
			Console.WriteLine(prefix + text);
			Application.RaiseLog(text, type);
		}

		public static void Log(object message) { Write("", message, LogType.Log); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogWarning(object message) { Write("Warning: ", message, LogType.Warning); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
		public static void LogError(object message) { Write("Error: ", message, LogType.Error); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
		public static void LogException(Exception exception) { Write("Exception: ", exception, LogType.Exception); }
		public static void LogException(Exception exception, Object context) { LogException(exception); }
		public static void Assert(bool condition) { if (!condition) LogError("Assertion failed"); }
		public static void Assert(bool condition, object message) { if (!condition) LogError(message); }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f) { }
		public static void Break() { }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
		}

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, string>();
					if (File.Exists(FilePath))
					{
						foreach (var line in File.ReadAllLines(FilePath))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0)
							{
								values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
							}
						}
					}
				}
				return values;
			}
		}

		/// <summary>Drops the cached values so that the file is read again (a new run of the program).</summary>
		public static void Reload()
		{
			values = null;
		}

		public static void Save()
		{
			File.WriteAllLines(FilePath, Values.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)));
		}

		static void Set(string key, string value)
		{
			Values[key] = value;
			Save();
		}

		public static void SetInt(string key, int value) { Set(key, value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }

		public static int GetInt(string key, int defaultValue = 0)
		{
			string v;
			int r;
			return Values.TryGetValue(key, out v) && int.TryParse(v, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out r) ? r : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			string v;
			float r;
			return Values.TryGetValue(key, out v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out r) ? r : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			string v;
			return Values.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			if (Values.Remove(key))
			{
				Save();
			}
		}

		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}
	}

	public static class Resources
	{
		/// <summary>A blank placeholder for the asset at path (the art is not in this tree).</summary>
		public static Object Load(string path)
		{
			return Load(path, typeof(GameObject));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			return Placeholders.Asset(path, systemTypeInstance);
		}

		public static T Load<T>(string path) where T : Object
		{
			return (T)Load(path, typeof(T));
		}

		public static ResourceRequest LoadAsync(string path, Type type)
		{
			var request = new ResourceRequest(Load(path, type));
			request.Finish();
			return request;
		}

		public static ResourceRequest LoadAsync(string path)
		{
			return LoadAsync(path, typeof(GameObject));
		}

		public static ResourceRequest LoadAsync<T>(string path) where T : Object
		{
			return LoadAsync(path, typeof(T));
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			return new T[0];
		}

		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			return Object.FindObjectsOfType(type);
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			var op = new AsyncOperation();
			op.Finish();
			return op;
		}

		public static void UnloadAsset(Object assetToUnload)
		{
		}
	}

	public class ResourceRequest : AsyncOperation
	{
		internal ResourceRequest(Object asset)
		{
			this.asset = asset;
		}

		public Object asset { get; private set; }
	}

	internal static class AsyncOperationExtensions
	{
		internal static void Finish(this AsyncOperation op)
		{
			op.Complete();
		}
	}
}
