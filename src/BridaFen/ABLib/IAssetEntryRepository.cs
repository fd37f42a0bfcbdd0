/*
 * Lists asset entries and finds one by path or by bundle, asset name and type.
 */
using System;
using System.Collections.Generic;

namespace BridaFen.ABLib
{
	public interface IAssetEntryRepository
	{
		IEnumerable<AssetEntry> Entries { get; }

		AssetEntry Get(string assetPath);
		AssetEntry Get<T>(string bundleName, string assetName);
		AssetEntry Get(string bundleName, string assetName, Type assetType);
	}
}
