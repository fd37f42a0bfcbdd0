using System;

namespace BridaFen.LocalNotifications
{
	/// <summary>
	/// A device notification to schedule: what it shows, when, and its master-data config.
	/// </summary>
	public class Notification
	{
		public string Title { get; set; }

		public string Message { get; set; }

		public DateTime NotificationTime { get; set; }

		public string Config { get; set; }

		public string Background { get; set; }
	}
}
