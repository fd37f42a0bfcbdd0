/*
 * Assertion helpers whose calls exist only in builds that define the ASSERT symbol; elsewhere the
 * calls and their argument expressions are dropped. Every check funnels into True, which logs the
 * message as an error and then throws, so a failed assertion stops the caller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

namespace BridaFen
{
	public static class Assert
	{
		[Conditional("ASSERT")]
		public static void ContainsAll<T>(ICollection<T> needles, ICollection<T> haystack)
		{
			NotNull(haystack);
			NotNull(needles);
			foreach (T needle in needles)
			{
				// The message string is formatted for every needle, even the ones that are found.
				True(haystack.Contains(needle), string.Format("The needle: {0} was not found on the haystack", needle));
			}
		}

		[Conditional("ASSERT")]
		public static void NotNullOrEmpty(object o)
		{
			NotNullOrEmpty(o, "String/ICollection can't be null or empty");
		}

		[Conditional("ASSERT")]
		public static void NotNullOrEmpty(object o, string message)
		{
			// Null fails here first, so the GetType call below never sees null.
			NotNull(o, message);

			string str = o as string;
			if (str != null)
			{
				True(!string.IsNullOrEmpty(str), message);
				return;
			}

			ICollection collection = o as ICollection;
			if (collection != null)
			{
				True(collection.Count > 0, message);
				return;
			}

			// Any other type fails regardless of its contents.
			True(false, "Object given is not an string or ICollection. Type: " + o.GetType().Name);
		}

		[Conditional("ASSERT")]
		public static void NotNull(object o)
		{
			NotNull(o, "Object can't be null");
		}

		[Conditional("ASSERT")]
		public static void NotNull(object o, string message)
		{
			True(o != null, message);
		}

		[Conditional("ASSERT")]
		public static void True(bool test)
		{
			True(test, "The test didn't eval to true");
		}

		[Conditional("ASSERT")]
		public static void True(bool test, string message)
		{
			if (!test)
			{
				Log.Error("Assertion failed: {0}", message);
				throw new Exception(message);
			}
		}
	}
}
