/*
 * Reads a binary manifest into a map keyed by bundle name and answers per-bundle queries for
 * dependencies, checksum and size. Deserialize needs a reader positioned at the entry count. Every
 * query goes through Find, which throws for an unknown name instead of returning null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BridaFen.ABLib.Internal;

using Checksum = BridaFen.DownloadModule.Checksum;

namespace BridaFen.ABLib
{
	/// <summary>
	/// The bundles of one platform, read from an entry count followed by that many
	/// AssetBundleManifestEntry records. A bundle's crc is its download checksum.
	/// </summary>
	public class AssetBundleManifest : IAssetBundleManifest
	{
		readonly Dictionary<string, AssetBundleManifestEntry> _entries;

		AssetBundleManifest(IEnumerable<AssetBundleManifestEntry> entries)
		{
			// ToDictionary throws if two entries share a name, so a manifest with a duplicate
			// bundle name fails to load.
			_entries = entries.ToDictionary(e => e.name, e => e);
		}

		public static AssetBundleManifest Deserialize(BinaryReader reader)
		{
			// A count of zero gives an empty manifest; a negative count makes the array allocation
			// throw.
			int count = reader.ReadInt32();
			var entries = new AssetBundleManifestEntry[count];
			for (int i = 0; i < count; i++)
				entries[i] = AssetBundleManifestEntry.Deserialize(reader);
			return new AssetBundleManifest(entries);
		}

		public IEnumerable<string> GetAllAssetBundles()
		{
			return _entries.Keys;
		}

		public IEnumerable<string> GetDirectDependencies(string assetBundleName)
		{
			return Find(assetBundleName).DependencyNames;
		}

		public Checksum GetAssetBundleChecksum(string assetBundleName)
		{
			return new Checksum(Find(assetBundleName).crc);
		}

		public uint GetAssetBundleSize(string assetBundleName)
		{
			return Find(assetBundleName).size;
		}

		AssetBundleManifestEntry Find(string assetBundleName)
		{
			AssetBundleManifestEntry entry;
			if (!_entries.TryGetValue(assetBundleName, out entry))
				throw new KeyNotFoundException(string.Format("No bundle {0} in the manifest!", assetBundleName));
			return entry;
		}
	}
}
