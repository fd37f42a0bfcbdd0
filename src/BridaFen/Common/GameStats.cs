namespace BridaFen.Common
{
	/// <summary>Debug settings of the running game; debugTimescale is the time scale the game runs at outside battle speed-ups.</summary>
	public static class GameStats
	{
		public static float debugTimescale = 1f;
	}
}
