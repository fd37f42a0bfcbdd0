/*
 * Holds a static key-to-text table filled through Set and Merge, where a later value replaces an
 * earlier one for the same key. Get reloads the table first whenever the version check reports a
 * change.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BBLocalization
{
	private static Dictionary<string, string> mDictionary = new Dictionary<string, string>();

	public static event Func<int, bool> hasVersionChanged;

	public static event Action onReload;

	public static SystemLanguage CurrentLanguage
	{
		get;
		set;
	}

	public static int CurrentVersion
	{
		get;
		set;
	}

	public static void Set(string key, string value)
	{
		mDictionary[key] = value;
	}

	/// <summary>
	/// Localize the specified value.
	/// </summary>
	public static string Get(string key, string defaultValue = null)
	{
		// With several handlers subscribed, the delegate call returns only the last handler's
		// result.
		if (hasVersionChanged != null && hasVersionChanged(CurrentVersion))
		{
			ReloadDictionary();
		}

		string result;
		if (mDictionary.TryGetValue(key, out result))
		{
			// Stored text keeps escaped backslash-n and backslash-r sequences, which become real
			// line breaks here.
			string replacedString = result.Replace("\\n", Environment.NewLine).Replace("\\r", Environment.NewLine);
			return replacedString;
		}
		// A missing key falls back to a non-empty default, or else to the key itself.
		return !string.IsNullOrEmpty(defaultValue) ? defaultValue : key;
	}

	public static void Merge(Dictionary<string, string> dict)
	{
		foreach(var locData in dict)
		{
			mDictionary[locData.Key] = locData.Value;
		}
	}

	public static void ReloadDictionary()
	{
		// The table is emptied before onReload runs, so handlers see it empty.
		mDictionary = new Dictionary<string, string>();

		if (onReload != null)
		{
			onReload();
		}
	}
}
