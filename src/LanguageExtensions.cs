using System;
using System.Collections.Generic;

/// <summary>
/// Small helpers on arrays that the screens and models call as extension methods.
/// </summary>
public static class LanguageExtensions
{
	/// <summary>True when an element equals the item.</summary>
	public static bool ContainsItem<T>(this T[] array, T item)
	{
		return Array.IndexOf(array, item) >= 0;
	}

	/// <summary>The elements as a JSON-style list, e.g. "[1,2,3]", as request bodies embed them.</summary>
	public static string ToNiceString<T>(this T[] array)
	{
		return "[" + string.Join(",", array) + "]";
	}

	/// <summary>Puts the elements in a random order, in place.</summary>
	public static void Shuffle<T>(this List<T> list)
	{
		BBUtils.ShuffleList(list);
	}
}
