/*
 * Exposes the internal asset bundle repository through a public factory, passing the download
 * service, resource cache and URL format straight to its constructor.
 */
using BridaFen.ABLib.Internal;
using BridaFen.CacheModule;
using BridaFen.DownloadModule;

namespace BridaFen.ABLib
{
	public static class AssetBundleRepositoryFactory
	{
		public static IAssetBundleRepository Create(IDownloadService downloadService, ICache<string, IAssetBundleResource> cache, string urlFormat)
		{
			return new BridaFen.ABLib.Internal.AssetBundleRepository(downloadService, cache, urlFormat);
		}
	}
}
