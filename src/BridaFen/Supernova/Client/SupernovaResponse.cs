/*
 * Holds the fields of a server response envelope, readable by both the JsonFx and Newtonsoft JSON
 * serializers. Setting the timestamp also passes the value on to ServerTime.
 */
using Newtonsoft.Json;
using Pathfinding.Serialization.JsonFx;

namespace BridaFen.Supernova.Client
{
    public class SupernovaResponse
    {
        public SupernovaResponse()
        {
        }

        [JsonName("success")]
        public bool Success { get; set; }

        [JsonName("reason")]
        public string Reason { get; set; }

        [JsonName("errorCode")]
        public int ErrorCode { get; set; }

        [JsonName("masterDataVersion"), JsonProperty("masterDataVersion")]
        public int DataVersion { get; set; }

        private int timestamp;
        [JsonName("timestamp"), JsonProperty("timestamp")]
        protected int Timestamp
        {
            get
            {
                return timestamp;
            }

            set
            {
                timestamp = value;
                // Every assignment, including one made while deserializing, forwards the new value
                // to ServerTime.SetTimestamp.
                ServerTime.SetTimestamp (timestamp);
            }
        }

        /// <summary>
        /// UpdateHandler serves as both the property type and its own JSON converter.
        /// </summary>
        [JsonName("updated"), JsonProperty("updated"), JsonConverter(typeof(UpdateHandler))]
        protected UpdateHandler Updated { get; set; }
    }
}
