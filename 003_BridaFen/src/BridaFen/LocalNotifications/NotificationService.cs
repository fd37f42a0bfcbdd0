using UnityEngine;

namespace BridaFen.LocalNotifications
{
	/// <summary>
	/// The game's local (device) notifications: whether the player allows them, and clearing the
	/// ones the device holds, through the platform's adapter.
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
	}
}
