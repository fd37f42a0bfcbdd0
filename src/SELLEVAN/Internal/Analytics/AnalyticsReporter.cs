/*
 * Sends one analytics event as a POST whose path is built from the category and id, with the event
 * type in the query and the payload, player state and event time in the body.
 */
using System;
using System.Collections.Generic;
using SELLEVAN.Internal.Web;

namespace SELLEVAN.Internal.Analytics {
    public class AnalyticsReporter {
        public enum EventType {
            SELLEVAN,
            GAME
        }

        public static void ReportEvent(EventType eventType, string eventCategory, string eventId,
            long? timestamp, string payload, string playerState) {
            var query = new Dictionary<string, string>() {
                { "eventType", eventType.ToString() }
            };

            var body = new Dictionary<string, object>() {
                { "payload", payload },
                { "playerState", playerState }
            };

            // A missing timestamp becomes the current UTC time in whole milliseconds since the
            // Unix epoch, so 1.5 seconds past the epoch gives 1500.
            if(timestamp == null) {
                var timeSpan = DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1));
                timestamp = (long)timeSpan.TotalMilliseconds;
            }

            body.Add("eventTime", timestamp);

            SDKWebUtil.Execute("POST", "/analytics/" + eventCategory + "/" + eventId, query, body, null);
        }
    }
}
