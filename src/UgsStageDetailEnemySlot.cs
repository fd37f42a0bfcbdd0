/*
 * Shows one opposing commander's affinity icon, rarity and portrait thumbnail; passing null hides
 * the whole slot instead.
 */
using UnityEngine;
using UnityEngine.UI;
using ThriftMasterData;
using Constants = Const;

public class UgsStageDetailEnemySlot : MonoBehaviour
{
	[SerializeField]
	private Image affinityIcon;

	[SerializeField]
	private ItemThumbnail commanderFace;

	[SerializeField]
	private RarityComponent rarityComponent;

	public void Init(Character character)
	{
		if (character != null)
		{
			gameObject.SetActive(true);
			// The character's stored affinity number is cast to the affinity enum used by the
			// shared icon helper.
			CharacterStatsBase.SetAffinityIcon(affinityIcon, (Constants.Affinity)character.Affinity);
			rarityComponent.Init(character.Rarity, character.EvolutionSteps);
			commanderFace.LoadThumbnail(Constants.ProductType.Character, character.Id, Constants.CharacterAssetType.Portrait);
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
}
