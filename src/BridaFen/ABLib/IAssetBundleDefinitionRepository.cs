/*
 * Setup links a definition repository to a head and a next repository of the same type; it then
 * lists names and returns definitions by name.
 */
using System.Collections.Generic;

namespace BridaFen.ABLib
{
	public interface IAssetBundleDefinitionRepository
	{
		void Setup(IAssetBundleDefinitionRepository head, IAssetBundleDefinitionRepository next);
		IEnumerable<string> GetAllNames();
		AssetBundleDefinition GetDefinition(string name);
	}
}
