/*
 * Splits an asset path into bundle and asset names, and lists all asset paths.
 */
using System.Collections.Generic;

public interface IAssetBundlePathParser
{
	bool TryParse(string path, out string assetBundleName, out string assetName);
	List<string> GetAllAssetPaths();
}
