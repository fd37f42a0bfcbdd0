/*
 * Something that reacts when an in-game notification is triggered.
 */
namespace BridaFen.InGameNotification
{
	public interface INotificationHandler
	{
		void OnNotificationTriggered();
	}
}
