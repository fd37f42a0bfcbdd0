/*
 * Routes game logging to UnityEngine.Debug: Error, Warning, and Info or Debug map to LogError,
 * LogWarning and Log. Overloads that take a UnityEngine.Object pass it as the console context.
 * Info and Debug both use Debug.Log, so their lines look alike. The generic Debug overloads prefix
 * the message with type names instead of formatting arguments.
 */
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

	/// <summary>
	/// A debug line tagged with the names of the given types.
	/// </summary>
	public static void Debug<T>(string message)
	{
		// For example, Debug<string>("ready") writes "[String] ready".
		UnityEngine.Debug.Log(string.Format("[{0}] {1}", typeof(T).Name, message));
	}

	public static void Debug<T1, T2, T3, T4>(string message)
	{
		UnityEngine.Debug.Log(string.Format("[{0},{1},{2},{3}] {4}", typeof(T1).Name, typeof(T2).Name, typeof(T3).Name, typeof(T4).Name, message));
	}

	static string Format(string format, object[] args)
	{
		// With no arguments the text is returned untouched, so braces in a plain message such as
		// "{x}" cause no FormatException; with arguments, a stray brace does.
		if (args == null || args.Length == 0)
		{
			return format;
		}
		return string.Format(format, args);
	}
}
