/*
 * Local notification adapter with settable icon, image, background and package names. It clears
 * received, scheduled or all notifications, schedules one notification at a time or a batch of
 * them, and offers config retrieval and remote registration. Batch scheduling is bracketed by
 * BeginScheduleBatchNotifications and EndScheduleBatchNotifications.
 */
using System;

namespace BridaFen.LocalNotifications
{
	public interface INotificationAdapter
	{
		string IconName { get; set; }
		string LargeImageName { get; set; }
		string BackgroundImageName { get; set; }
		string PackageName { get; set; }

		void ClearReceivedNotifications();
		void ClearScheduledNotifications();
		void ClearAllNotifications();
		void ScheduleNotification(string title, string message, DateTime time, string screen);
		void BeginScheduleBatchNotifications();
		void ScheduleBatchNotification(string title, string message, DateTime time, string screen);
		void EndScheduleBatchNotifications();
		string GetConfig();
		void RegisterForRemoteNotification();
	}
}
