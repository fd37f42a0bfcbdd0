/*
 * Records notification requests in memory instead of delivering them: every schedule call, batched
 * or not, appends a Scheduled entry to ScheduledNotifications, and only
 * ClearScheduledNotifications and ClearAllNotifications empty it. The batch begin and end calls,
 * received-notification clearing and remote registration do nothing, so the order of calls never
 * matters.
 */
using System;
using System.Collections.Generic;

namespace BridaFen.LocalNotifications
{
	/// <summary>
	/// The adapter used in the editor, where there is no device to notify: it keeps the scheduled
	/// notifications in a list.
	/// </summary>
	public class EditorNotificationAdapter : INotificationAdapter
	{
		public struct Scheduled
		{
			public string Title;
			public string Message;
			public DateTime Time;
			public string Screen;
		}

		/// <summary>
		/// Entries stay in call order. Duplicates are kept, and times are not checked, so past
		/// times are stored as well.
		/// </summary>
		public readonly List<Scheduled> ScheduledNotifications = new List<Scheduled>();

		public string IconName { get; set; }
		public string LargeImageName { get; set; }
		public string BackgroundImageName { get; set; }
		public string PackageName { get; set; }

		public void ClearReceivedNotifications()
		{
		}

		public void ClearScheduledNotifications()
		{
			ScheduledNotifications.Clear();
		}

		public void ClearAllNotifications()
		{
			ClearReceivedNotifications();
			ClearScheduledNotifications();
		}

		public void ScheduleNotification(string title, string message, DateTime time, string screen)
		{
			ScheduledNotifications.Add(new Scheduled { Title = title, Message = message, Time = time, Screen = screen });
		}

		public void BeginScheduleBatchNotifications()
		{
		}

		public void ScheduleBatchNotification(string title, string message, DateTime time, string screen)
		{
			// A batched call lands in the list at once; nothing is held back until
			// EndScheduleBatchNotifications.
			ScheduleNotification(title, message, time, screen);
		}

		public void EndScheduleBatchNotifications()
		{
		}

		public string GetConfig()
		{
			return "";
		}

		public void RegisterForRemoteNotification()
		{
		}
	}
}
