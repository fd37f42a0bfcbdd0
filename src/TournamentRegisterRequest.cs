/*
 * Request body; its EventId is serialized by Newtonsoft.Json as "eventId".
 */
using Newtonsoft.Json;

public class TournamentRegisterRequest
{
	[JsonProperty("eventId")]
	public int EventId { get; private set; }

	public TournamentRegisterRequest(int eventId)
	{
		EventId = eventId;
	}
}
