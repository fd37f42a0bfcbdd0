namespace BridaFen.ABLib
{
	/// <summary>
	/// Where the asset index and bundle manifest are found under the bundle base URL: the index at
	/// base/IndexFileName, the manifest and bundles at base/PlatformFolderForAssetBundles/.
	/// Bundles are downloaded, not simulated from the project's assets.
	/// </summary>
	public static class AssetBundleLoadConfiguration
	{
		public const bool SimulateAssetBundleInEditor = false;
		public const string PlatformFolderForAssetBundles = "Android";
		public const string IndexFileName = "index.bin";
		public const bool IndexFileCompressed = true;
		public const string ManifestFileName = "manifest.bin";
		public const bool ManifetFileCompressed = true;
	}
}
