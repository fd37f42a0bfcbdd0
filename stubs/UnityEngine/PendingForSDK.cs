// Stand-in for UnityEngine types the SDK stand-ins need that the engine stand-in does not have yet
// (to be deduplicated with the engine stand-in at merge).
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
	}
}
