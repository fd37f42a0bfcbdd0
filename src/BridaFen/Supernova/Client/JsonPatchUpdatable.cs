using Newtonsoft.Json;

namespace BridaFen.Supernova.Client
{
    /// <summary>
    /// Base of results that update the model store while they are read: the "updated" block is
    /// applied to the stored models by UpdateHandler, and subclasses' property setters store what
    /// they receive.
    /// </summary>
    public class JsonPatchUpdatable
    {
        [JsonProperty("updated")]
        [JsonConverter(typeof(UpdateHandler))]
        protected UpdateHandler Updated { get; set; }
    }
}
