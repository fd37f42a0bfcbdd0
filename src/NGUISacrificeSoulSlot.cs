/*
 * Fills one soul slot for a character awakening. With a soul id above zero it shows that soul's
 * base character face and hides the requirement icons. Otherwise it shows the rarity, race and
 * affinity icons only for the requirements the awakening sets for the target stat, or hides the
 * whole slot when there are no awakening requirements. A visible slot finally loads the overlay
 * image for the given state.
 */
using ThriftMasterData;
using UnityEngine;

public class NGUISacrificeSoulSlot : MonoBehaviour {
	public NGUITextureProxy commanderFace;
	public UISprite raceIcon;
	public UISprite affinityIcon;
	public CharacterRarityContainer rarityComponent;
	public NGUITextureProxy overlay;
	
	
	public void Init(CharacterAwakening awakeningRequirements, Const.SacrificeSoulState state, int soulId, Const.Stats targetStats)
	{
		var gamer = BridaFen.Supernova.Client.ModelManager.Instance.Get<Gamer>();
		
		bool hasSoul = soulId > 0;
		
		raceIcon.gameObject.SetActive(!hasSoul);
		affinityIcon.gameObject.SetActive(!hasSoul);
		rarityComponent.gameObject.SetActive(!hasSoul);
		
		commanderFace.gameObject.SetActive(hasSoul);
	
		if(hasSoul) {
			var soulStats = new SoulStats(soulId);
			var baseCharacterId = soulStats.BaseCharacterId;
			commanderFace.ChangeAsset(AssetPath.GetProductAssetPath(Const.ProductType.Character, baseCharacterId));
		}  else {
			if (awakeningRequirements != null)
			{
				var rarityReq = awakeningRequirements.GetRequirement(targetStats, CharacterAwakening.RequirementType.RarityReq);
				
				rarityComponent.gameObject.SetActive(rarityReq > 0);
				if(rarityReq > 0) {
					rarityComponent.SetRarity(rarityReq, false);
				}
				
				var raceReq = awakeningRequirements.GetRequirement(targetStats, CharacterAwakening.RequirementType.RaceReq);
				
				raceIcon.gameObject.SetActive(raceReq > 0);
				if(raceReq > 0) {
					BaseStats.SetRaceIcon(raceIcon, (Const.Race)raceReq);
				}
				
				var affinityReq = awakeningRequirements.GetRequirement(targetStats, CharacterAwakening.RequirementType.AffinityReq);

				// Affinity uses a threshold of 1 rather than 0, so a requirement value of 1 leaves
				// the icon hidden.
				affinityIcon.gameObject.SetActive(affinityReq > 1);
				if(affinityReq > 1) {
					BaseStats.SetAffinityIcon(affinityIcon, (Const.Affinity)affinityReq);
				}
			}
			else
			{
				gameObject.SetActive(false);
			}
		}
		
		// This step is skipped when the slot was hidden above. A state cast to 2, for example,
		// loads overlay_2_ab.png.
		if(gameObject.activeSelf) {
			overlay.ChangeAsset("Assets/AssetBundles/Soul/overlay_"  + (int)state + "_ab.png");
		}
	}
}
