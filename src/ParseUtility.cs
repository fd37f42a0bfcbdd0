using System;
using System.Reflection;
using UnityEngine;

using BridaFen;

public static class ParseUtility
{
	public static System.Enum	ParseEnum (System.Type enumType, string txt)
	{
		try {
			var enumValue = (System.Enum)Enum.Parse(enumType, txt, true);
			// Parse accepts numeric strings for values that are not named; IsDefined rejects
			// those.
			if (Enum.IsDefined(enumType, enumValue)) return enumValue;
		} catch {}
		
		Log.Warning ("Failed to parse enum {0} into type {1}", txt, enumType.FullName);
		// Returns null instead of throwing, so callers must check the result.
		return null;
	}

	//------------------------------------------------------------------------------
	public static bool		TryParseEnum<T>(string txt, ref T target) where T: struct
	{
		try {
			var enumValue = (T)Enum.Parse (typeof(T), txt, true);
			if (Enum.IsDefined(typeof(T), enumValue))
			{
				// target is changed only on success, letting callers preset a fallback.
				target = enumValue;
				return true;
			}
		} catch {}

		//  don't logspam if this is actually an empty string in the first place, since that's the more common use
		if (!String.IsNullOrEmpty(txt))
		{
			Log.Debug("Failed to parse enum {0} into type {1}", txt, typeof(T).FullName);
		}
		return false;
	}

	public static T			ParseEnum<T>(string txt, string logInfo) where T: struct
	{
		try {
			var enumValue = (T)Enum.Parse (typeof(T), txt, true);
			if (Enum.IsDefined(typeof(T), enumValue))
				return enumValue;
		} catch {}
		
		Log.Error ("Failed to parse enum {0} into type {1} from {2}", txt, typeof(T).FullName, logInfo);
		// On failure returns default(T), which may be a valid member and look like success.
		return default(T);
	}

	// This can be used to identify errors that can not be displayed in views
	public static T			ParseEnumEx<T>(string txt, string logInfo) where T: struct
	{
		try {
			var enumValue = (T)Enum.Parse (typeof(T), txt, true);
			if (Enum.IsDefined(typeof(T), enumValue))
				return enumValue;
		} catch {}
		// Throws for callers that cannot show an error to the user.
		throw new System.Exception(	String.Format ("Failed to parse enum {0} into type {1} from {2}", txt, typeof(T).FullName, logInfo) );
	}

}
