/*
 * Extends SyncResponse with the gamer profile, deserialized by Newtonsoft.Json from the "profile"
 * key.
 */
using Newtonsoft.Json;

public class GamerProfileResponse : SyncResponse
{
  [JsonProperty("profile")]
  public GamerProfile Profile { get; set; }
}
