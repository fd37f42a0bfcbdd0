using UnityEngine;

/// <summary>
/// A set of sprites carried by a prefab, looked up by name.
/// </summary>
public class SpriteLibrary : MonoBehaviour
{
	public Sprite[] sprites;

	/// <summary>
	/// The sprite with this name, or null.
	/// </summary>
	public Sprite GetSprite(string spriteName)
	{
		if (sprites == null)
		{
			return null;
		}
		foreach (Sprite sprite in sprites)
		{
			if (sprite != null && sprite.name == spriteName)
			{
				return sprite;
			}
		}
		return null;
	}
}
