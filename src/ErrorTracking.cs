/*
 * Keeps timestamped success/failure results in a sliding time window and reports whether the
 * failure ratio exceeds a threshold. AddResult and IsError both drop results older than the window
 * first.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

public class ErrorTracking
{
	public ErrorTracking(TimeSpan window, float errorThreshold)
	{
		this.window = window;
		this.errorThreshold = errorThreshold;
	}

	public void AddResult(bool success)
	{
		ExpireItems();
		results.Add(new Result(window, success));
	}

	public void Clear()
	{
		results.Clear();
	}

	public bool IsError
	{
		get
		{
			ExpireItems();
			if (results.Count == 0)
			{
				return false;
			}

			float errorCount = 0;
			for (int i = 0; i < results.Count; i++)
			{
				if (!results[i].IsSuccess)
				{
					errorCount++;
				}
			}

			var count = (float)results.Count;
			var errorRatio = errorCount / count;
			Trace.Write(string.Format("Download error rate: {0:P}", errorRatio), "EZBundles");
			// Example: 3 failures in 10 results gives 0.3, which exceeds a 0.25 threshold. A ratio
			// equal to the threshold returns false, and an empty window returns false.
			return errorRatio > errorThreshold;
		}
	}

	void ExpireItems()
	{
		// Walks backwards so RemoveAt does not shift indexes still to be visited.
		for (int i = results.Count - 1; i >= 0; i--)
		{
			if (results[i].IsExpired)
			{
				results.RemoveAt(i);
			}
		}
	}

	readonly List<Result> results = new List<Result>();
	readonly TimeSpan window;
	readonly float errorThreshold;

	class Result
	{
		public Result(TimeSpan window, bool isSuccess)
		{
			this.window = window;
			IsSuccess = isSuccess;
			// Uses the local clock, so a clock change shifts when results expire.
			Time = DateTime.Now;
		}
		
		public bool IsSuccess { get; private set; }

		public bool IsExpired
		{
			get { return (DateTime.Now - Time) > window; }
		}

		public DateTime Time { get; private set; }
		
		readonly TimeSpan window;
	}
}
