/*
 * The shared half of the static Reporting class. ReportAnalytics serializes any data object to
 * JSON and sends it as a GAME event through AnalyticsReporter. Breadcrumbs go into two capped
 * lists and are echoed to Log.Debug. Named transactions map to their start time until ended or
 * failed, when their duration becomes a breadcrumb. Asset load time is summed across loads.
 * Initialize clears the lists and open transactions but not that total.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Newtonsoft.Json;
using SELLEVAN.Internal.Analytics;

/// <summary>
/// The game's reporting: analytics events go to the publisher's analytics channel
/// (AnalyticsReporter); breadcrumbs and transactions are kept for crash reports and logged.
/// </summary>
public static partial class Reporting
{
	public enum Category
	{
		STORE
	}

	public enum Type
	{
		CONSOPP,
		CONSOPPACT,
		CONSUCCESS
	}

	/// <summary>
	/// Each list keeps at most this many messages, so the 101st add drops the oldest.
	/// </summary>
	const int MaxBreadcrumbs = 100;

	private static readonly List<string> breadcrumbs = new List<string>();
	private static readonly List<string> pvpBreadcrumbs = new List<string>();
	private static readonly Dictionary<string, DateTime> transactions = new Dictionary<string, DateTime>();

	public static IList<string> Breadcrumbs
	{
		// Callers get a read-only view over the live list, so what they see changes as breadcrumbs
		// are added.
		get { return breadcrumbs.AsReadOnly(); }
	}

	public static void Initialize()
	{
		breadcrumbs.Clear();
		pvpBreadcrumbs.Clear();
		transactions.Clear();
	}

	public static bool IsPerfLibEnabled()
	{
		return false;
	}

	public static void ReportAnalytics(string category, string type, object data = null)
	{
		// A null data object sends no payload at all rather than the JSON text "null".
		AnalyticsReporter.ReportEvent(AnalyticsReporter.EventType.GAME, category, type, null,
			data == null ? null : JsonConvert.SerializeObject(data), null);
	}

	public static void ReportAnalytics(Category category, Type type, object data = null)
	{
		// Enum names are sent as they are, so Category.STORE with Type.CONSUCCESS gives "STORE"
		// and "CONSUCCESS".
		ReportAnalytics(category.ToString(), type.ToString(), data);
	}

	public static void ReportPvpLogAnalytics(string category, string type, object data = null)
	{
		// The PVP breadcrumb is stored as "category/type" before the event goes out.
		ReportPvpBreadcrumb(category + "/" + type);
		ReportAnalytics(category, type, data);
	}

	/// <summary>
	/// A start time for ReportEnd.
	/// </summary>
	public static object GetStart()
	{
		return DateTime.UtcNow;
	}

	/// <summary>
	/// Reports the start event and gives the start time for ReportEnd.
	/// </summary>
	public static object ReportStart(string category, string type, Dictionary<string, object> data, object start)
	{
		ReportAnalytics(category, type, data);
		// A start object the caller passes in is returned unchanged; only null gets a fresh
		// UtcNow.
		return start ?? GetStart();
	}

	/// <summary>
	/// Reports the event with the milliseconds since the start that GetStart gave.
	/// </summary>
	public static void ReportEnd(string category, string type, Dictionary<string, object> data, object start)
	{
		// Copying into a new dictionary keeps the added elapsedMs key out of the caller's
		// dictionary.
		var values = data == null ? new Dictionary<string, object>() : new Dictionary<string, object>(data);
		// A start that is not a DateTime, null included, sends the event without elapsedMs. The
		// cast truncates, so a start 1500.7 ms ago gives 1500.
		if (start is DateTime)
		{
			values["elapsedMs"] = (long)(DateTime.UtcNow - (DateTime)start).TotalMilliseconds;
		}
		ReportAnalytics(category, type, values);
	}

	public static void ReportBreadcrumb(string message)
	{
		Add(breadcrumbs, message);
	}

	public static void ReportPvpBreadcrumb(string message)
	{
		Add(pvpBreadcrumbs, message);
	}

	public static void ClearPvpBreadcrumb()
	{
		pvpBreadcrumbs.Clear();
	}

	private static void Add(List<string> list, string message)
	{
		list.Add(message);
		if (list.Count > MaxBreadcrumbs)
		{
			list.RemoveAt(0);
		}
		Log.Debug("Breadcrumb: {0}", message);
	}

	public static void ReportCrittercismBeginTransaction(string name)
	{
		// Beginning a name that is already open overwrites its start time, so only the latest
		// begin is timed.
		transactions[name] = DateTime.UtcNow;
	}

	public static void ReportCrittercismEndTransaction(string name)
	{
		EndTransaction(name, "ended");
	}

	public static void ReportCrittercismFailTransaction(string name)
	{
		EndTransaction(name, "failed");
	}

	private static void EndTransaction(string name, string outcome)
	{
		DateTime start;
		// Ending a name that was never begun, or was already ended or failed, does nothing.
		if (transactions.TryGetValue(name, out start))
		{
			transactions.Remove(name);
			ReportBreadcrumb(string.Format("Transaction {0} {1} after {2} ms", name, outcome, (long)(DateTime.UtcNow - start).TotalMilliseconds));
		}
	}

	public static void ReportSceneLoadStarts(string sceneName, object data)
	{
		ReportBreadcrumb("Scene load starts: " + sceneName);
	}

	public static void ReportSceneLoadEnds(string sceneName)
	{
		ReportBreadcrumb("Scene load ends: " + sceneName);
	}

	public static void ReportSceneTransitionTime(string sceneName, Dictionary<string, object> timer)
	{
		ReportAnalytics("PERFORMANCE", "SCENETRANSITION", timer);
	}

	public static void ReportNetworkCallTime(string path, Dictionary<string, object> timer)
	{
		// Without a "time" entry, the breadcrumb shows "?" in its place.
		ReportBreadcrumb(string.Format("Request {0} took {1} ms", path, timer != null && timer.ContainsKey("time") ? timer["time"] : "?"));
	}

	public static void ReportHttpRequest(string method, string url, long requestMSec, long responseLength, long bytesSent,
		HttpStatusCode statusCode, WebExceptionStatus status)
	{
		ReportBreadcrumb(string.Format("HTTP {0} {1} {2} {3} ({4} ms, {5} bytes sent, {6} received)",
			method, url, (int)statusCode, status, requestMSec, bytesSent, responseLength));
	}

	private static readonly TimerAnalytics assetLoadTimer = new TimerAnalytics();
	private static long assetLoadMilliseconds;

	/// <summary>
	/// The time spent loading assets so far, summed over every load.
	/// </summary>
	public static long AssetLoadMilliseconds
	{
		get { return assetLoadMilliseconds; }
	}

	public static string StartRecordAssetLoadTime(string path)
	{
		return assetLoadTimer.StartTimerAnalytics(path);
	}

	public static void AccumulateAssetLoadTime(string key)
	{
		var timer = assetLoadTimer.StopTimerAnalytics(key);
		if (timer != null)
		{
			// A null timer adds nothing. The unboxing cast needs the stored value to be a boxed
			// long; any other type throws InvalidCastException.
			assetLoadMilliseconds += (long)timer["time"];
		}
	}

	public static void ReportAssetLoadError(Exception exception, int pendingRetries)
	{
		// Only the exception's message is sent, not its stack trace.
		ReportAnalytics("PERFORMANCE", "ASSETLOADERROR", new Dictionary<string, object>
		{
			{ "error", exception.Message },
			{ "pendingRetries", pendingRetries }
		});
	}

	public static void ReportHandledException(Exception exception)
	{
		// Handled exceptions are only logged as errors, with the exception's ToString in place of
		// {0}.
		Log.Error("Handled exception: {0}", exception);
	}
}
