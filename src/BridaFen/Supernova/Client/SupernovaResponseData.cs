using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BridaFen.Supernova.Client
{
    /// <summary>
    /// A reply whose "result" is a T. A failed reply may carry extra data in "payload".
    /// </summary>
    public class SupernovaResponseData<T> : SupernovaResponse
    {
        [JsonProperty("result")]
        public T Result { get; set; }

        [JsonProperty("payload")]
        protected JToken Payload { get; set; }

        /// <summary>
        /// The payload read as a U, or null when the reply has none.
        /// </summary>
        public U GetPayload<U>() where U : class
        {
            if (Payload == null || Payload.Type == JTokenType.Null)
            {
                return null;
            }
            return Payload.ToObject<U>();
        }
    }
}
