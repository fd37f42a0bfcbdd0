using System;

namespace BridaFen.LocalNotifications
{
	/// <summary>
	/// A local (device) notification to schedule: its text, when it fires, and the platform
	/// config and background image from master data.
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
