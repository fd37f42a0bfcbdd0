using UnityEngine;

/// <summary>
/// Shows a commander's portrait with its name and rarity.
/// </summary>
public class CommanderPortraitInitializer : MonoBehaviour
{
	public ItemThumbnail portrait;
	public CharacterInfoInitializer infoInitializer;

	public void Initialize(CharacterStats stats)
	{
		portrait.LoadThumbnail(Const.ProductType.Character, stats.Id, Const.CharacterAssetType.Portrait);
		infoInitializer.InitInfo(stats);
	}
}
