using System.Collections.Generic;
using System.Linq;

using Checksum = BridaFen.DownloadModule.Checksum;

namespace BridaFen.ABLib
{
	/// <summary>
	/// A bundle as the manifest names it for one platform: its size, the checksum its download
	/// must match and the bundles it depends on. Identity is the name and platform.
	/// </summary>
	public class AssetBundleDefinition
	{
		public readonly string name;
		public readonly string platform;
		public readonly uint size;
		public readonly Checksum checksum;
		public readonly IEnumerable<AssetBundleDefinition> dependencies;

		public AssetBundleDefinition(string name, string platform, uint size, Checksum checksum, IEnumerable<AssetBundleDefinition> dependencies)
		{
			this.name = name;
			this.platform = platform;
			this.size = size;
			this.checksum = checksum;
			this.dependencies = dependencies ?? Enumerable.Empty<AssetBundleDefinition>();
		}

		public override bool Equals(object obj)
		{
			var other = obj as AssetBundleDefinition;
			return (object)other != null && name == other.name && platform == other.platform;
		}

		public override int GetHashCode()
		{
			return name.GetHashCode() ^ (platform ?? string.Empty).GetHashCode();
		}

		public override string ToString()
		{
			return string.Format("{0}/{1}", platform, name);
		}
	}
}
