/*
 * A JSON-mapped record of one session's frame-time and heap anomalies, with their counts, a start
 * stamp and the mean frame time, plus a helper that writes a DateTime as UTC text with
 * milliseconds.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// The performance anomalies recorded during one play session, sent with analytics.
/// </summary>
public class AnomalyAnalytics
{
	[JsonProperty("frameTimeAnomalies")]
	public List<string> FrameTimeAnomalies { get; set; }

	[JsonProperty("heapAnomalies")]
	public List<string> HeapAnomalies { get; set; }

	[JsonProperty("frameTimeAnomalyCount")]
	public int FrameTimeAnomalyCount { get; set; }

	[JsonProperty("heapAnomalyCount")]
	public int HeapAnomalyCount { get; set; }

	[JsonProperty("startTimeStamp")]
	public string StartTimeStamp { get; set; }

	[JsonProperty("meanFrameTime")]
	public float MeanFrameTime { get; set; }

	protected static string DateTimeToString(DateTime time)
	{
		// Converts to UTC before formatting, so a local 10:00:00.250 at UTC+2 becomes
		// 08:00:00.250Z.
		return time.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ");
	}
}
