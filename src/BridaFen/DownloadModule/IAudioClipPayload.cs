/*
 * Download payload that carries a Unity AudioClip.
 */
using UnityEngine;

namespace BridaFen.DownloadModule
{
	public interface IAudioClipPayload : IPayload
	{
		AudioClip AudioClip { get; }
	}
}
