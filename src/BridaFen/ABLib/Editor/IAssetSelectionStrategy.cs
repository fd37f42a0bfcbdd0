/*
 * Editor-side contract that picks assets and maps an asset path to a bundle name.
 */
using System.Collections.Generic;

namespace BridaFen.ABLib.Editor
{
	public interface IAssetSelectionStrategy
	{
		string AssetBundleDirectory { get; }

		string GetAssetBundleName(string path);
		IEnumerable<string> GetSelectedAssets();
	}
}
