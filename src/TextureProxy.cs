using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Loads a texture into the RawImage (or NGUI UITexture) on this object. While nothing is
/// loaded the image shows no texture.
/// </summary>
public class TextureProxy : BaseProxy<Texture>
{
	/// <summary>
	/// Ends when the load started by the last ChangeAsset has completed.
	/// </summary>
	public IEnumerator WaitForLoad()
	{
		while (!loadCompleted)
		{
			yield return null;
		}
	}

	protected override void ProcessAsset(Texture asset, bool wasImmediate)
	{
		SetTexture(asset);
	}

	protected override void ClearAsset()
	{
		SetTexture(null);
	}

	private void SetTexture(Texture texture)
	{
		RawImage image = GetComponent<RawImage>();
		if (image != null)
		{
			image.texture = texture;
		}
		UITexture uiTexture = GetComponent<UITexture>();
		if (uiTexture != null)
		{
			uiTexture.mainTexture = texture;
		}
	}
}
