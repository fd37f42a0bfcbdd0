using UnityEngine;

/// <summary>
/// Game log: formats the message (only when arguments are given) and writes it through UnityEngine.Debug.
/// </summary>
public static class Log
{
	public static void Error(string format, params object[] args)
	{
		UnityEngine.Debug.LogError(Format(format, args));
	}

	public static void Error(Object context, string format, params object[] args)
	{
		UnityEngine.Debug.LogError(Format(format, args), context);
	}

	public static void Warning(string format, params object[] args)
	{
		UnityEngine.Debug.LogWarning(Format(format, args));
	}

	public static void Warning(Object context, string format, params object[] args)
	{
		UnityEngine.Debug.LogWarning(Format(format, args), context);
	}

	public static void Info(string format, params object[] args)
	{
		UnityEngine.Debug.Log(Format(format, args));
	}

	public static void Info(Object context, string format, params object[] args)
	{
		UnityEngine.Debug.Log(Format(format, args), context);
	}

	public static void Debug(string format, params object[] args)
	{
		UnityEngine.Debug.Log(Format(format, args));
	}

	public static void Debug(Object context, string format, params object[] args)
	{
		UnityEngine.Debug.Log(Format(format, args), context);
	}

	static string Format(string format, object[] args)
	{
		if (args == null || args.Length == 0)
		{
			return format;
		}
		return string.Format(format, args);
	}
}
