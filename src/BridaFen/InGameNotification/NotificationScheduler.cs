using System;
using System.Collections.Generic;

namespace BridaFen.InGameNotification
{
	/// <summary>
	/// Holds the in-game notifications and, as the clock moves (UTC Unix seconds), tells which one
	/// is shown: of those active now, the highest priority, then the one active earliest. Expired
	/// ones are dropped.
	/// </summary>
	public class NotificationScheduler
	{
		private readonly List<Notification> notifications = new List<Notification>();
		private long currentTime;
		private Notification firstActive;

		public event Action<Notification> OnFirstAciveNotificationChanged;

		public NotificationScheduler(long currentTime)
		{
			this.currentTime = currentTime;
		}

		/// <summary>
		/// A notification with the same id replaces the one held.
		/// </summary>
		public void SetNotification(Notification notification)
		{
			notifications.RemoveAll(n => n.Id == notification.Id);
			notifications.Add(notification);
			Refresh();
		}

		public void RemoveNotification(Notification notification)
		{
			notifications.RemoveAll(n => n.Id == notification.Id);
			Refresh();
		}

		/// <summary>
		/// A copy, so callers may remove while they walk it.
		/// </summary>
		public List<Notification> GetAllNotifications()
		{
			return new List<Notification>(notifications);
		}

		public void UpdateCurrentTime(long time)
		{
			currentTime = time;
			notifications.RemoveAll(n => n.ExpirationTime <= currentTime);
			Refresh();
		}

		private void Refresh()
		{
			Notification first = null;
			foreach (var n in notifications)
			{
				if (!n.IsActiveAt(currentTime))
				{
					continue;
				}
				if (first == null || n.Priority > first.Priority || (n.Priority == first.Priority && n.ActiveTime < first.ActiveTime))
				{
					first = n;
				}
			}
			if (first != firstActive)
			{
				firstActive = first;
				if (OnFirstAciveNotificationChanged != null)
				{
					OnFirstAciveNotificationChanged(first);
				}
			}
		}
	}
}
