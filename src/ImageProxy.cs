using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Loads a sprite into the Image on this object. While nothing is loaded the image shows no
/// sprite.
/// </summary>
public class ImageProxy : BaseProxy<Sprite>
{
	protected override void ProcessAsset(Sprite asset, bool wasImmediate)
	{
		SetSprite(asset);
	}

	protected override void ClearAsset()
	{
		SetSprite(null);
	}

	private void SetSprite(Sprite sprite)
	{
		Image image = GetComponent<Image>();
		if (image != null)
		{
			image.sprite = sprite;
		}
	}
}
