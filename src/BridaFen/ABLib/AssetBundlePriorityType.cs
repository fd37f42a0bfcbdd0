/*
 * Lists four load priorities, from Background (0) up to High (3).
 */
namespace BridaFen.ABLib
{
	public enum AssetBundlePriorityType
	{
		Background,
		Low,
		Medium,
		High
	}
}
