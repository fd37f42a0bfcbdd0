using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The shared UI icons (currency and item icons), loaded once from Resources/UI/Icons and found
/// by sprite name. An item's icon is named "item_icon_{item id}".
/// </summary>
public class SpriteManager : Singleton<SpriteManager>
{
	public const string ResourcePath = "UI/Icons";

	private Dictionary<string, Sprite> sprites;

	/// <summary>
	/// The icon with this name, or null.
	/// </summary>
	public Sprite GetSpriteByName(string spriteName)
	{
		if (sprites == null)
		{
			sprites = new Dictionary<string, Sprite>();
			foreach (Sprite sprite in Resources.LoadAll<Sprite>(ResourcePath))
			{
				sprites[sprite.name] = sprite;
			}
		}
		Sprite found;
		sprites.TryGetValue(spriteName, out found);
		return found;
	}

	/// <summary>
	/// Shows the item's icon in image; an item without an icon leaves the image as it is.
	/// </summary>
	public void SetItemSprite(Image image, ThriftMasterData.Item item)
	{
		Sprite sprite = GetSpriteByName("item_icon_" + item.Id);
		if (sprite != null)
		{
			image.sprite = sprite;
		}
	}
}
