using System.Collections.Generic;

/// <summary>
/// In-game notification parts of Reporting: a notification scheduled or refused, as analytics.
/// </summary>
public static partial class Reporting
{
	private const string NotificationCategory = "NOTIFICATION";

	public static void ReportNotificationCreateSuccess(string message)
	{
		ReportAnalytics(NotificationCategory, "CREATE_SUCCESS", new Dictionary<string, object> { { "message", message } });
	}

	public static void ReportNotificationCreateError(string message)
	{
		ReportAnalytics(NotificationCategory, "CREATE_ERROR", new Dictionary<string, object> { { "message", message } });
	}
}
