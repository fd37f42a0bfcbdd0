// Stand-in for the Adjust Unity SDK (com.adjust.sdk): attribution tracking. Nothing is tracked on
// this machine: appDidLaunch does nothing. AdjustUtil holds the SDK's environment and log-level
// enums that the launch call takes.
namespace com.adjust.sdk
{
	public static class Adjust
	{
		public static void appDidLaunch(string appToken, AdjustUtil.AdjustEnvironment environment, AdjustUtil.LogLevel logLevel, bool eventBuffering)
		{
		}
	}

	public static class AdjustUtil
	{
		public enum AdjustEnvironment
		{
			Sandbox,
			Production
		}

		public enum LogLevel
		{
			Verbose = 1,
			Debug,
			Info,
			Warn,
			Error,
			Assert
		}
	}
}
