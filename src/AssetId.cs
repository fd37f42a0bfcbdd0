/*
 * Identifies an asset by a lowercased path plus a feature, comparing and hashing on both so ids
 * can serve as dictionary keys. Ids come from a plain string through the implicit conversion,
 * which leaves the feature at its default, or from MakeIdForSharedFeature; warehouseName flattens
 * the path into one token.
 */
using System;

using BridaFen;

public struct AssetId
{
	public enum Feature
	{
		CoreGame
	}

	static public readonly string kMasterResourceName = "<master>";
	
	private string    _fullpath;
	public Feature    feature;

	public string     fullPath
	{
		get { return _fullpath; }
		// Lowercasing on every set makes path comparisons ignore the caller's casing; assigning
		// null throws, since ToLower is called on it.
		set { _fullpath = value.ToLower(); }
	}

	static public AssetId MakeIdForSharedFeature(Feature feature)
	{
		AssetId id = new AssetId();
		id.feature = feature;
		// For CoreGame the stored path becomes "feature#coregame".
		id.fullPath = string.Format("feature#{0}", feature);
		return id;
	}

	public bool isValid
	{
		get
		{
			return !string.IsNullOrEmpty(fullPath);
		}
	}

	//  warehouse will not known where specific files are stored
	public string   warehouseName
	{
		// Example: the path "ui/menu.prefab" gives "uiXmenu-prefab".
		get { return fullPath.Replace("/", "X").Replace(".", "-"); }
	}

	static public string MakeWarehouseName(string path)
	{
		return path.Replace("/", "X").Replace(".", "-").ToLower();
	}
	
	public override string ToString ()
	{
		return fullPath + "-" + feature.ToString();
	}
	
	public string      resourceName
	{
		get { return kMasterResourceName; }
	}

	//------------------------------------------------------------------------------
	// operators
	public override bool Equals (object obj)
	{
		// Only another AssetId can be equal; a boxed value is unboxed and compared by path and
		// feature.
		return obj is AssetId && this == (AssetId)obj;
	}
	
	//------------------------------------------------------------------------------
	public override int GetHashCode ()
	{
		return fullPath.GetHashCode() ^ feature.GetHashCode();
	}
	
	//------------------------------------------------------------------------------
	// conversion from a path
	static public implicit operator AssetId (string path)
	{
		AssetId id = new AssetId();
		id.fullPath = path;
		return id;
	}

	//------------------------------------------------------------------------------
	// operators
	static public bool operator == (AssetId x, AssetId y)
	{
		return (x.fullPath == y.fullPath)
		    && (x.feature  == y.feature);
	}
	
	static public bool operator != (AssetId x, AssetId y)
	{
		return !(x == y);
	}

}
