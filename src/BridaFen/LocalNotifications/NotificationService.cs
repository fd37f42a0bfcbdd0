using UnityEngine;

namespace BridaFen.LocalNotifications
{
	/// <summary>
	/// The game's local (device) notifications: whether the player allows them, scheduling them
	/// when the game goes to the background (the daily pact reminder, if the player opted in) and
	/// clearing them when it comes back, through the platform's adapter.
	/// </summary>
	public class NotificationService : BridaFen.Common.Singleton.Singleton<NotificationService>
	{
		const string EnabledKey = "NotificationEnabled";

		public bool IsNotificationEnabled
		{
			get { return PlayerPrefs.GetInt(EnabledKey, 1) == 1; }
			set { PlayerPrefs.SetInt(EnabledKey, value ? 1 : 0); }
		}

		public void ClearNotifications()
		{
			NotificationAdapterFactory.GetNotificationAdapter().ClearAllNotifications();
		}

		private void OnApplicationPause(bool paused)
		{
			if (!paused)
			{
				ClearNotifications();
				return;
			}
			if (!IsNotificationEnabled || !BBPrefs.NotificationsEnabled || !BBPrefs.PactNotificationEnabled)
			{
				return;
			}
			INotificationAdapter adapter = NotificationAdapterFactory.GetNotificationAdapter();
			adapter.BeginScheduleBatchNotifications();
			foreach (Notification notification in GachaSceneController.GetGachaNotifications())
			{
				adapter.ScheduleBatchNotification(notification.Title, notification.Message, notification.NotificationTime, notification.Config);
			}
			adapter.EndScheduleBatchNotifications();
		}
	}
}
