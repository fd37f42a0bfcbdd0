using System;
using UnityEngine;

/// <summary>
/// Loads a prefab holding a SpriteLibrary and hands the loaded instance to the caller, who takes
/// its sprites and destroys it.
/// </summary>
public class SpriteLibraryProxy : InstanceProxy<GameObject>
{
	public void LoadBackground(string url, Action<GameObject> onLoaded)
	{
		OnLoad = onLoaded;
		ChangeAsset(url);
	}
}
