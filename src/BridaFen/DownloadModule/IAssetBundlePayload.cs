/*
 * Download payload that carries a Unity AssetBundle.
 */
using UnityEngine;

namespace BridaFen.DownloadModule
{
	public interface IAssetBundlePayload : IPayload
	{
		AssetBundle AssetBundle { get; }
	}
}
