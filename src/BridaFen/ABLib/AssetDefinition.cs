/*
 * Identifies one asset by its bundle definition, asset name and asset path, with value equality
 * over all three fields. Equals, both equality operators and GetHashCode agree, so equal
 * definitions can serve as dictionary or set keys. Bundle definitions are compared with ==.
 */
using System;

namespace BridaFen.ABLib
{
	public class AssetDefinition
	{
		public readonly AssetBundleDefinition bundleDefinition;
		public readonly string assetName;
		public readonly string assetPath;

		public AssetDefinition(AssetBundleDefinition bundleDefinition, string assetName, string assetPath)
		{
			this.bundleDefinition = bundleDefinition;
			this.assetName = assetName;
			this.assetPath = assetPath;
		}

		#region Equals and GetHashCode implementation
		public override bool Equals(object obj)
		{
			if (obj == null)
				return false;

			var other = obj as AssetDefinition;
			if (other == null)
				return false;

			return bundleDefinition == other.bundleDefinition &&
				   assetName == other.assetName &&
				   assetPath == other.assetPath;
		}

		public bool Equals(AssetDefinition definition)
		{
			if (definition == null)
				return false;

			return bundleDefinition == definition.bundleDefinition &&
				   assetName == definition.assetName &&
				   assetPath == definition.assetPath;
		}

		public override int GetHashCode()
		{
			// Requires all three fields to be non-null, because a null field throws here.
			return bundleDefinition.GetHashCode() ^
					assetName.GetHashCode() ^
					assetPath.GetHashCode();
		}

		public static bool operator ==(AssetDefinition a, AssetDefinition b)
		{
			// The reference check comes first and also covers both operands being null, which
			// compare equal.
			if (System.Object.ReferenceEquals(a, b))
				return true;

			// Casts to object so that the null tests do not recurse into this operator.
			if (((object)a == null) || ((object)b == null))
				return false;

			return a.bundleDefinition == b.bundleDefinition &&
				   a.assetName == b.assetName &&
				   a.assetPath == b.assetPath;
		}

		public static bool operator !=(AssetDefinition a, AssetDefinition b)
		{
			return !(a == b);
		}
		#endregion
	}
}
