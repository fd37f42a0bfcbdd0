/*
 * A source of Notification objects, announced through the OnCreate event.
 */
using System;

namespace BridaFen.InGameNotification
{
	public interface INotificationSource
	{
		event Action<Notification> OnCreate;
	}
}
