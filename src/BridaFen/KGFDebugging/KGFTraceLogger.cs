/*
 * Routes System.Diagnostics trace output into KGFDebug from Unity's update loop. Write and
 * TraceEvent calls only queue delegates under a lock, and a coroutine started on the given
 * MonoBehaviour runs and clears that queue every quarter second. TraceEvent formats its text so
 * that the regex in Write can recover the event type and message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Diagnostics;
using UnityEngine;

namespace BridaFen.KGFDebugging
{
	public class KGFTraceLogger : TraceListener
	{
		/// <summary>
		/// Groups are source, event type, id and message, matching what TraceEvent builds; for
		/// example "Net Warning : 3 : lost" yields type "Warning" and message "lost".
		/// </summary>
		private static readonly Regex traceParser = new Regex(@"^(.+) (Information|Warning|Error) : (\d+) : (.+)$");
		private readonly static object queueSync = new object();
		private static List<System.Action> logs = new List<System.Action>();

		public KGFTraceLogger(MonoBehaviour instance)
		{
			this.Name = "KGFTraceLogger";

			instance.StartCoroutine(this.ProcessLogs());
		}

		public override void Write(string message, string category)
		{
			this.QueueWork(() => KGFDebug.LogDebug(message, category));
		}

		public override void Write(string message)
		{
			// Text that does not match, or any other event type such as Verbose, is dropped
			// without logging.
			Match m = traceParser.Match(message);
			if (m.Success)
			{
				var type = m.Groups[2].Value;
				var subMessage = m.Groups[4].Value;
				switch (type)
				{
					case "Information":
						this.QueueWork(() => KGFDebug.LogInfo(subMessage, type));
						break;

					case "Warning":
						this.QueueWork(() => KGFDebug.LogWarning(subMessage, type));
						break;

					case "Error":
						this.QueueWork(() => KGFDebug.LogError(subMessage, type));
						break;
				}
			}
		}

		IEnumerator ProcessLogs()
		{
			while (true)
			{
				// Count is read outside the lock only as a quick check; the list is read again
				// under the lock.
				if (logs.Count > 0)
				{
					lock (queueSync)
					{
						for (int i = 0; i < logs.Count; i++)
						{
							logs[i]();
						}
						logs.Clear();
					}
				}

				yield return new WaitForSeconds(0.25f);
			}
		}

		void QueueWork(System.Action work)
		{
			lock (queueSync)
			{
				logs.Add(work);
			}
		}

		public override void WriteLine(string message)
		{
			this.Write(message);
		}

		public override void WriteLine(string message, string category)
		{
			this.Write(message, category);
		}

		public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string message)
		{
			if (this.Filter != null && !this.Filter.ShouldTrace(eventCache, source, eventType, id, message, null, null, null))
			{
				return;
			}
			this.Write(source + " " + eventType.ToString() + " : " + id.ToString() + " : " + message);
		}

		public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string format, params object[] args)
		{
			// When args is null the format string is passed on unformatted.
			this.TraceEvent(eventCache, source, eventType, id, args == null ? format : string.Format(format, args));
		}
	}
}
