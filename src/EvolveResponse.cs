/*
 * Sync response for an evolve, carrying the added-character result and granted soul ID.
 */
using Newtonsoft.Json;

public class EvolveResponse : SyncResponse
{
	[JsonProperty("addCharaResult")]
	public AddCharacterResponse CharacterResult { get; set; }
	
	[JsonProperty("evolveSoulId")]
	public int SoulIdGranted { get; set; }
}
