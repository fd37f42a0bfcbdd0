/*
 * Maps a priority level to the weights that are added to a resource's download salience and load
 * priority. Both use the same scale: High 100, Medium 20, Low 10, Background 1, and any other
 * value 0.
 */
namespace BridaFen.ABLib
{
	public static class AssetBundlePriorityType_Extension
	{
		public static uint GetDownloadSalience(this AssetBundlePriorityType self)
		{
			switch (self)
			{
			case AssetBundlePriorityType.Medium: return 20;
			case AssetBundlePriorityType.High: return 100;
			case AssetBundlePriorityType.Low: return 10;
			case AssetBundlePriorityType.Background: return 1;
			default: return 0;
			}
		}

		public static int GetLoadPriority(this AssetBundlePriorityType self)
		{
			switch (self)
			{
			case AssetBundlePriorityType.Medium: return 20;
			case AssetBundlePriorityType.High: return 100;
			case AssetBundlePriorityType.Low: return 10;
			case AssetBundlePriorityType.Background: return 1;
			default: return 0;
			}
		}
	}
}
