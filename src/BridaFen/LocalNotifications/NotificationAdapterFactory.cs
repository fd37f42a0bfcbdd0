namespace BridaFen.LocalNotifications
{
	/// <summary>
	/// Gives the adapter of the platform the game runs on; there is one per run.
	/// </summary>
	public static class NotificationAdapterFactory
	{
		private static INotificationAdapter adapter;

		public static INotificationAdapter GetNotificationAdapter()
		{
			if (adapter == null)
			{
				adapter = new EditorNotificationAdapter();
			}
			return adapter;
		}
	}
}
