/*
 * Fills a character card. The stats go through StatsInitializer with optional per-stat boosts, and
 * the face texture and rarity are set. The squad label is shown, or its container is hidden.
 * Equipment thumbnails are laid out slot by slot. Optional references are null-checked before use.
 */
using UnityEngine;
using ThriftMasterData;

public class PopupCommanderInitializer : MonoBehaviour
{
	public StatsInitializer statsInitializer;
	public GameObject squadInfo;
	public UILabel squadLabel;  
	public CharacterRarityContainer rarityContainer;
	public NGUITextureProxy textureProxy;
	public BBItemThumbnail[] equipments;

	public void Initialize(CharacterStats stats, string squadLabelText, float hpBoost = 0.0f, float attackBoost = 0.0f, float defenseBoost = 0.0f, float wisdomBoos = 0.0f)
	{
		statsInitializer.Initialize(stats, hpBoost, attackBoost, defenseBoost, wisdomBoos);

		textureProxy.ChangeAsset(AssetPath.GetCharacterAssetPath(Const.CharacterAssetType.Face, stats.Id));

		if (rarityContainer != null)
		{
			rarityContainer.SetRarity(stats.Rarity, canEvolve: stats.EvolvesInto > 0);
		}

		// An empty label text, or a missing label, hides the squad info instead of setting it.
		if(!string.IsNullOrEmpty(squadLabelText) && squadLabel != null)
		{
			squadLabel.text = squadLabelText;
		}
		else if(squadInfo != null)
		{
			squadInfo.SetActive(false);
		}

		SetEquipments(stats);
	}

	private void SetEquipments(CharacterStats stats)
	{
		if (equipments != null)
		{
			// Thumbnails past the character's slot count are cleared and hidden; for example, with
			// 4 thumbnails and 2 slots, indices 2 and 3 are hidden. Within the count, an empty
			// slot stays visible but is cleared.
			for (int i = 0; i < equipments.Length; i++)
			{
				if (i < stats.Character.NumberOfEquipmentSlots)
				{
					equipments[i].gameObject.SetActive(true);
					var equipment = stats.GetEquipmentAtIndex(i);
					if (equipment != null)
					{
						equipments[i].LoadThumbnail(equipment.ProductType, equipment.ID);
					}
					else
					{
						BBUtils.DestroyAllChildren(equipments[i].gameObject);
					}
				}
				else
				{
					BBUtils.DestroyAllChildren(equipments[i].gameObject);
					equipments[i].gameObject.SetActive(false);
				}
			}
		}
	}
}
