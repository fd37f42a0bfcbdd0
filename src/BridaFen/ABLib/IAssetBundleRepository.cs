/*
 * Hands out disposable bundle references by definition and priority (Medium by default), raises
 * events when a bundle is added or returned, and can be cleared.
 */
using System;

namespace BridaFen.ABLib
{
	public interface IAssetBundleRepository
	{
		event Action<AssetBundleDefinition> AssetBundleAdded;
		event Action<AssetBundleDefinition> AssetBundleReturned;

		IAssetBundleReference Get(AssetBundleDefinition definition, AssetBundlePriorityType priority = AssetBundlePriorityType.Medium);
		void Clear();
	}
}
