/*
 * Finds asset definitions by path or by bundle, asset name and type, and exposes its
 * bundle-definition and entry repositories.
 */
using System;

namespace BridaFen.ABLib
{
	public interface IAssetDefinitionRepository
	{
		IAssetBundleDefinitionRepository DefinitionRepository { get; }
		IAssetEntryRepository EntryRepository { get; }

		AssetDefinition Get(string assetPath);
		AssetDefinition Get(string bundleName, string assetName, Type type);
		AssetDefinition Get<T>(string bundleName, string assetName);
	}
}
