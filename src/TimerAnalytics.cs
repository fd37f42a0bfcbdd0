using System;
using System.Collections.Generic;
using System.Threading;

/// <summary>
/// Times named operations (a request path, a scene load) for reporting: Start gives a key, Stop
/// with that key gives the name and the elapsed milliseconds.
/// </summary>
public class TimerAnalytics
{
	private static int nextId;

	private readonly Dictionary<string, KeyValuePair<string, DateTime>> timers = new Dictionary<string, KeyValuePair<string, DateTime>>();

	public string StartTimerAnalytics(string name)
	{
		string key = name + "#" + Interlocked.Increment(ref nextId);
		timers[key] = new KeyValuePair<string, DateTime>(name, DateTime.UtcNow);
		return key;
	}

	/// <summary>
	/// Null for a key that was not started or is already stopped.
	/// </summary>
	public Dictionary<string, object> StopTimerAnalytics(string key)
	{
		KeyValuePair<string, DateTime> timer;
		if (key == null || !timers.TryGetValue(key, out timer))
		{
			return null;
		}
		timers.Remove(key);

		var result = new Dictionary<string, object>();
		result["name"] = timer.Key;
		result["time"] = (long)(DateTime.UtcNow - timer.Value).TotalMilliseconds;
		return result;
	}
}
