/// <summary>
/// The event progress scene's model: the event whose progress is shown.
/// </summary>
public class EventProgressModel
{
	public int EventId { get; private set; }

	public EventProgressModel(int eventId)
	{
		EventId = eventId;
	}
}
