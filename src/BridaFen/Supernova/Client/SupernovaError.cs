using System.Net;
using Newtonsoft.Json;

namespace BridaFen.Supernova.Client
{
    /// <summary>
    /// A failed request: the HTTP status (0 when no reply arrived) and the error body the server
    /// sent, which has the fields of SupernovaResponse.
    /// </summary>
    public class SupernovaError
    {
        [JsonIgnore]
        public HttpStatusCode StatusCode { get; set; }

        [JsonProperty("errorCode")]
        public int ErrorCode { get; set; }

        [JsonProperty("reason")]
        public string Message { get; set; }

        [JsonProperty("masterDataVersion")]
        public int DataVersion { get; set; }

        [JsonProperty("androidAppstoreUrl")]
        public string AndroidAppstoreUrl { get; set; }

        public override string ToString()
        {
            return string.Format("[SupernovaError: StatusCode={0}, ErrorCode={1}, Message={2}, DataVersion={3}]", (int)StatusCode, ErrorCode, Message, DataVersion);
        }
    }
}
