using UnityEngine;

/// <summary>
/// Loads a texture and puts it on this object's renderer material as its main texture; the
/// material's other settings (shader values such as _Alpha) stay as they are.
/// </summary>
public class TextureReplaceProxy : BaseProxy<Texture>
{
	private Texture originalTexture;
	private bool hasOriginal;

	protected override void ProcessAsset(Texture asset, bool wasImmediate)
	{
		Renderer target = GetComponent<Renderer>();
		if (target == null || asset == null)
		{
			return;
		}
		if (!hasOriginal)
		{
			originalTexture = target.material.mainTexture;
			hasOriginal = true;
		}
		target.material.mainTexture = asset;
	}

	/// <summary>
	/// Puts back the texture the material had before the first load.
	/// </summary>
	protected override void ClearAsset()
	{
		Renderer target = GetComponent<Renderer>();
		if (target != null && hasOriginal)
		{
			target.material.mainTexture = originalTexture;
		}
	}
}
