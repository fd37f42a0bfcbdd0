using BridaFen.InGameNotification;

/// <summary>
/// An in-game (header banner) notification: shown from activeTime until expirationTime (UTC Unix
/// seconds); a click triggers its handler. Global, since its users also import the local
/// notifications' and master data's Notification.
/// </summary>
public class Notification
{
	public Notification(string id, string source, string type, string title, string message, long activeTime, long expirationTime, int priority, INotificationHandler handler)
	{
		Id = id;
		Source = source;
		Type = type;
		Title = title;
		Message = message;
		ActiveTime = activeTime;
		ExpirationTime = expirationTime;
		Priority = priority;
		Handler = handler;
	}

	public string Id { get; private set; }
	public string Source { get; private set; }
	public string Type { get; private set; }
	public string Title { get; private set; }
	public string Message { get; private set; }
	public long ActiveTime { get; private set; }
	public long ExpirationTime { get; private set; }
	public int Priority { get; private set; }
	public INotificationHandler Handler { get; private set; }

	public bool IsActiveAt(long time)
	{
		return ActiveTime <= time && time < ExpirationTime;
	}

	public void TriggerNotification()
	{
		if (Handler != null)
		{
			Handler.OnNotificationTriggered();
		}
	}
}
