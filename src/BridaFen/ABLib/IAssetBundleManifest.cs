/*
 * Read-only view of a bundle manifest that lists bundles and gives one bundle's direct
 * dependencies, checksum and size.
 */
using System.Collections.Generic;

using Checksum = BridaFen.DownloadModule.Checksum;

namespace BridaFen.ABLib
{
	public interface IAssetBundleManifest
	{
		IEnumerable<string> GetAllAssetBundles();
		IEnumerable<string> GetDirectDependencies(string assetBundleName);
		Checksum GetAssetBundleChecksum(string assetBundleName);
		uint GetAssetBundleSize(string assetBundleName);
	}
}
