using System;
using System.IO;

namespace BridaFen.ABLib
{
	/// <summary>
	/// One asset of the index: its path, the bundle its path names (expected) and the bundle that
	/// holds it (actual), and its type. Paths and bundle names are kept normalized: lower case with
	/// forward slashes.
	/// </summary>
	public class AssetEntry
	{
		public readonly string assetPath;
		public readonly string expectedBundleName;
		public readonly string actualBundleName;
		public readonly string assetType;
		public readonly string assetKey;

		public AssetEntry(string assetPath, string expectedBundleName, string actualBundleName, string assetType)
		{
			if (string.IsNullOrEmpty(assetPath))
				throw new ArgumentNullException("assetPath");
			if (string.IsNullOrEmpty(actualBundleName))
				throw new ArgumentNullException("actualBundleName");

			this.assetPath = NormalizeAssetPath(assetPath);
			this.actualBundleName = NormalizeAssetBundleName(actualBundleName);
			this.expectedBundleName = string.IsNullOrEmpty(expectedBundleName) ? this.actualBundleName : NormalizeAssetBundleName(expectedBundleName);
			this.assetType = NormalizeAssetType(assetType);
			this.assetKey = ConvertNormalizedAssetPathToIndexKey(this.assetPath);
		}

		public static string NormalizeAssetPath(string assetPath)
		{
			return (assetPath ?? string.Empty).Trim().Replace('\\', '/').ToLowerInvariant();
		}

		public static string NormalizeAssetBundleName(string bundleName)
		{
			return (bundleName ?? string.Empty).Trim().Replace('\\', '/').ToLowerInvariant();
		}

		public static string NormalizeAssetType(string assetType)
		{
			return string.IsNullOrEmpty(assetType) ? typeof(UnityEngine.Object).FullName : assetType;
		}

		/// <summary>
		/// The key is the file name without extension, so "face_ab" and
		/// "characters/100073/face_ab.png" look up the same run of entries.
		/// </summary>
		public static string ConvertNormalizedAssetPathToIndexKey(string normalizedAssetPath)
		{
			return Path.GetFileNameWithoutExtension(normalizedAssetPath);
		}

		/// <summary>
		/// Layout: path, expected bundle, actual bundle, type. Deserialize reads the same order.
		/// </summary>
		public void Serialize(BinaryWriter writer)
		{
			writer.Write(assetPath);
			writer.Write(expectedBundleName);
			writer.Write(actualBundleName);
			writer.Write(assetType);
		}

		public static AssetEntry Deserialize(BinaryReader reader)
		{
			string path = reader.ReadString();
			string expected = reader.ReadString();
			string actual = reader.ReadString();
			string type = reader.ReadString();
			return new AssetEntry(path, expected, actual, type);
		}

		public override string ToString()
		{
			return string.Format("{0} ({1})", assetPath, actualBundleName);
		}
	}
}
