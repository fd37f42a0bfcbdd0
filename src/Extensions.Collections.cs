using System.Collections.Generic;

public static partial class Extensions
{
	/// <summary>A new list holding the items, so callers can Find/Add on arrays too.</summary>
	public static List<T> ToDynList<T>(this IEnumerable<T> items)
	{
		return new List<T>(items);
	}
}
