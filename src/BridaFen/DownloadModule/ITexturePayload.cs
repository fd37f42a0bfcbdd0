/*
 * Download payload that carries a Texture2D.
 */
using UnityEngine;

namespace BridaFen.DownloadModule
{
	public interface ITexturePayload : IPayload
	{
		Texture2D Texture { get; }
	}
}
