/*
 * Routes System.Diagnostics trace output into the Unity console. TraceEvent formats each event as
 * "source type : id : message". Write parses that shape back with a regex and picks Log,
 * LogWarning or LogError by the event type; text that doesn't match is logged as is with
 * Debug.Log.
 */
using System.Diagnostics;
using System.Text.RegularExpressions;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class UnityTraceLogger : TraceListener {
    public UnityTraceLogger() {
        Name = "UnityTraceLogger";
    }

    /// <summary>
    /// Only Information, Warning and Error match, so events such as Verbose or Critical fall to the
    /// raw Debug.Log branch.
    /// </summary>
    private static readonly Regex traceParser = new Regex(@"^(.+) (Information|Warning|Error) : (\d+) : (.+)$");

    public override void Write(string message) {
        var match = traceParser.Match(message);
        if (match.Success) {
            var level = match.Groups[2].Value;
            var trace = match.Groups[4].Value;

            switch (level) {
                case "Information":
                    Debug.Log(trace);
                    break;
                case "Warning":
                    Debug.LogWarning(trace);
                    break;
                case "Error":
                    Debug.LogError(trace);
                    break;
            }
        }
        else {
            Debug.Log(message);
        }
    }

    public override void WriteLine(string message) {
        Write(message);
    }

    public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string message) {
        if (Filter != null && !Filter.ShouldTrace(eventCache, source, eventType, id, message, null, null, null)) {
            return;
        }
        // Builds the shape traceParser expects: source "App", Warning, id 3 and "low" give "App
        // Warning : 3 : low", which Write sends to LogWarning as "low".
        Write(source + " " + eventType + " : " + id + " : " + message);
    }

    public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string format, params object[] args) {
        // With null args the format string passes through unformatted, so braces in it are never
        // read as placeholders.
        TraceEvent(eventCache, source, eventType, id, args == null ? format : string.Format(format, args));
    }
}
