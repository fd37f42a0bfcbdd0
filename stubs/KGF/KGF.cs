// Stand-in for the KGF debug tools (KGFConsole, KGFDebugGUI, KGFDebug,
// KGFGUIUtility, KGFMessageList). The KGF interfaces and enums in the game's tree (KGFIDebug,
// KGFeDebugLevel, ...) are not repeated here. Logs go to UnityEngine.Debug; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class KGFConsole : MonoBehaviour
{
	class Command
	{
		public string description;
		public string category;
		public object target;
		public string method;
	}

	static KGFConsole instance;
	static readonly Dictionary<string, Command> commands = new Dictionary<string, Command>();

	public bool IsVisible { get; set; }
	public bool IsOpen { get; set; }

	public static KGFConsole GetInstance()
	{
		if (instance == null)
		{
			var go = new GameObject("KGFConsole");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<KGFConsole>();
		}
		return instance;
	}

	/// <summary>Registers a command that calls the named method of obj.</summary>
	public static void AddCommand(string name, string description, string category, object obj, string methodName)
	{
		commands[name] = new Command { description = description, category = category, target = obj, method = methodName };
	}

	public static void RemoveCommand(string name)
	{
		commands.Remove(name);
	}

	/// <summary>Runs a registered command; false if there is no such command.</summary>
	public static bool ExecuteCommand(string name)
	{
		Command c;
		if (!commands.TryGetValue(name, out c) || c.target == null)
		{
			return false;
		}
		var m = c.target.GetType().GetMethod(c.method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
		if (m == null)
		{
			return false;
		}
		m.Invoke(c.target, null);
		return true;
	}
}

public class KGFDebugGUI : MonoBehaviour
{
	static KGFDebugGUI instance;

	public bool IsVisible { get; set; }
	public bool IsOpen { get; set; }

	public static KGFDebugGUI GetInstance()
	{
		if (instance == null)
		{
			var go = new GameObject("KGFDebugGUI");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<KGFDebugGUI>();
		}
		return instance;
	}
}

public class KGFDebug : MonoBehaviour
{
	/// <summary>One logged entry.</summary>
	public class KGFDebugLog
	{
		public KGFDebugLog(string level, string category, string message)
		{
			Level = level;
			Category = category;
			Message = message;
			Time = DateTime.Now;
		}

		public string Level { get; private set; }
		public string Category { get; private set; }
		public string Message { get; private set; }
		public DateTime Time { get; private set; }
	}

	public static void LogDebug(string message, string category)
	{
		Debug.Log(Format(category, message));
	}

	public static void LogInfo(string message, string category)
	{
		Debug.Log(Format(category, message));
	}

	public static void LogWarning(string message, string category)
	{
		Debug.LogWarning(Format(category, message));
	}

	public static void LogError(string message, string category)
	{
		Debug.LogError(Format(category, message));
	}

	static string Format(string category, string message)
	{
		return string.IsNullOrEmpty(category) ? message : "[" + category + "] " + message;
	}
}

public static class KGFGUIUtility
{
	public static int SkinIndex { get; private set; }

	public static void SetSkinIndex(int index)
	{
		SkinIndex = index;
	}
}

/// <summary>Messages collected by a KGF validator.</summary>
public class KGFMessageList
{
	public readonly List<string> Errors = new List<string>();
	public readonly List<string> Warnings = new List<string>();
	public readonly List<string> Infos = new List<string>();

	public bool HasErrors { get { return Errors.Count > 0; } }
	public bool HasWarnings { get { return Warnings.Count > 0; } }

	public void AddError(string message) { Errors.Add(message); }
	public void AddWarning(string message) { Warnings.Add(message); }
	public void AddInfo(string message) { Infos.Add(message); }
}
