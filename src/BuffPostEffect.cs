/*
 * A JSON key/value pair made of a string key and a float value.
 */
using Newtonsoft.Json;

public class BuffPostEffect {
  public BuffPostEffect() {}

  [JsonProperty("key")]
  public string key { get; set; }

  [JsonProperty("value")]
  public float value { get; set; }
}
