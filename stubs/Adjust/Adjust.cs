// Stand-in for the Adjust Unity SDK's entry point (com.adjust.sdk.Adjust): attribution tracking.
// Nothing is tracked on this machine: the calls do nothing. The environment and log level come from
// AdjustUtil (the game's copy of the SDK helper), so they are taken as object here.
namespace com.adjust.sdk
{
	public static class Adjust
	{
		public static void appDidLaunch(string appToken, object environment, object logLevel, bool eventBuffering)
		{
		}
	}
}
