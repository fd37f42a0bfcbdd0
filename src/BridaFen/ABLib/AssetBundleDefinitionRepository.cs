/*
 * Resolves asset bundle definitions from one manifest and links to other repositories in a chain:
 * a name this manifest lacks is passed to _next, and dependencies are resolved through _head, so a
 * bundle listed in one manifest can depend on a bundle listed in another. Each built definition is
 * cached by name, so later lookups of the same name return the same instance. Setup links the
 * chain; until it is called, the repository resolves only its own names and dependencies.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace BridaFen.ABLib
{
	public class AssetBundleDefinitionRepository : IAssetBundleDefinitionRepository
	{
		private readonly IAssetBundleManifest _manifest;
		private readonly HashSet<string> _bundles;
		private readonly string _platform;
		private readonly Dictionary<string, AssetBundleDefinition> _cache;
		/// <summary>
		/// Start of the chain. Dependency names are resolved from here, so they can come from any
		/// linked repository and not only from this one.
		/// </summary>
		IAssetBundleDefinitionRepository _head;
		IAssetBundleDefinitionRepository _next;

		public bool verbose;

		public AssetBundleDefinitionRepository(IAssetBundleManifest manifest, string platform)
		{
			if (manifest == null)
				throw new ArgumentNullException("manifest");
			if (string.IsNullOrEmpty(platform))
				throw new ArgumentNullException("platform");

			_manifest = manifest;
			_bundles = new HashSet<string>(_manifest.GetAllAssetBundles());
			_platform = platform;
			_cache = new Dictionary<string, AssetBundleDefinition>(_bundles.Count);
		}

		public void Setup(IAssetBundleDefinitionRepository head, IAssetBundleDefinitionRepository next)
		{
			_head = head;
			_next = next;
		}

		#region IAssetBundleDefinitionRepository
		public IEnumerable<string> GetAllNames()
		{
			if (_next != null)
				return _bundles.Union(_next.GetAllNames()).Distinct();
			return _bundles;
		}

		public AssetBundleDefinition GetDefinition(string name)
		{
			if (!_bundles.Contains(name))
			{
				if (_next != null)
				{
					Trace.WriteLineIf(verbose, string.Format("No bundle definition found for {0}, asking next repo...", name), "ABLib:d");
					return _next.GetDefinition(name);
				}
				Trace.WriteLine(string.Format("No bundle definition found for {0}!", name), "ABLib:w");
				return null;
			}

			AssetBundleDefinition value;
			if (!_cache.TryGetValue(name, out value))
			{
				var deps = _manifest.GetDirectDependencies(name);
				// Stays null when the bundle has no direct dependencies.
				IEnumerable<AssetBundleDefinition> pipeDeps = null;
				if (deps.Any())
				{
					// Without a head, dependencies are looked up in this repository and unknown
					// ones fall through to _next. Dependencies that cannot be found are dropped
					// rather than failing the build.
					pipeDeps = _head != null ?
						deps.Select(n => _head.GetDefinition(n)).Where(d => d != null) :
							deps.Select(n => GetDefinition(n)).Where(d => d != null);
				}
				value = new AssetBundleDefinition(name, _platform, _manifest.GetAssetBundleSize(name), _manifest.GetAssetBundleChecksum(name), pipeDeps);
				_cache.Add(name, value);
			}

			return value;
		}
		#endregion
	}
}
