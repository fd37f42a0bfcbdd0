using System;
using BridaFen.Supernova.Client;

/// <summary>
/// Time spans against the server clock and their display strings.
/// </summary>
public static class TimeHelper
{
	/// <summary>
	/// The time from now (server clock) until the local time, negative once it has passed.
	/// </summary>
	public static TimeSpan GetTimeSpanUntil(DateTime time)
	{
		return time - ServerTime.CurrentServerTime;
	}

	/// <summary>
	/// The time from now (server clock) until the Unix time stamp in seconds.
	/// </summary>
	public static TimeSpan GetTimeSpanUntil(double unixTime)
	{
		return TimeSpan.FromSeconds(unixTime - ServerTime.CurrentServerUnixTime);
	}

	/// <summary>
	/// Days, hours and minutes with the zero parts left out, e.g. "1d 5m"; under a minute is
	/// "0m", and a span that has passed too.
	/// </summary>
	public static string TimeSpanToString(TimeSpan span)
	{
		string text = string.Empty;
		if (span.Days > 0)
		{
			text += string.Format("{0}d ", span.Days);
		}
		if (span.Hours > 0)
		{
			text += string.Format("{0}h ", span.Hours);
		}
		if (span.Minutes > 0)
		{
			text += string.Format("{0}m ", span.Minutes);
		}
		return text.Length == 0 ? "0m" : text.TrimEnd();
	}

	public static DateTime UnixTimeStampToDateTime(long unixTimeStamp)
	{
		return ServerTime.UnixTimeStampToDateTime(unixTimeStamp);
	}

	/// <summary>
	/// How long ago the Unix time stamp was, in its largest unit, e.g. "3 days ago", "5 minutes
	/// ago"; under a minute is "just now".
	/// </summary>
	public static string GetFormattedTimeSince(long unixTimeStamp)
	{
		TimeSpan since = TimeSpan.FromSeconds(ServerTime.CurrentServerUnixTime - unixTimeStamp);
		if (since.TotalDays >= 1)
		{
			return Plural((int)since.TotalDays, "day");
		}
		if (since.TotalHours >= 1)
		{
			return Plural((int)since.TotalHours, "hour");
		}
		if (since.TotalMinutes >= 1)
		{
			return Plural((int)since.TotalMinutes, "minute");
		}
		return "just now";
	}

	/// <summary>
	/// The Unix time stamp in seconds of a time (local or UTC).
	/// </summary>
	public static long DateToUnix(this DateTime time)
	{
		return (long)(time.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
	}

	private static string Plural(int count, string unit)
	{
		return string.Format("{0} {1}{2} ago", count, unit, count == 1 ? string.Empty : "s");
	}
}
