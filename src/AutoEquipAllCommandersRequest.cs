/*
 * Request body whose two integer fields serialize to JSON as deckType and eventId.
 */
using Newtonsoft.Json;

public class AutoEquipAllCommandersRequest
{
	[JsonProperty("deckType")]
	public int DeckType {get; set;}

	[JsonProperty("eventId")]
	public int EventId {get; set;}
}
