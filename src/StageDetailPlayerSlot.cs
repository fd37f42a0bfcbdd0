/*
 * Fills one squad slot on the stage detail screen from a deck number and a leader id. It sets the
 * number label and the leader portrait. When the player owns the character, it also sets the
 * affinity, rarity and stat multiplier icons. A dead leader's portrait is redrawn with a copy of
 * the disabled material once the thumbnail finishes loading. Only an owned leader returns the
 * squad restriction controller's result; an empty slot or an unowned leader returns false.
 */
using System;
using BridaFen.Common;
using UnityEngine;
using UnityEngine.UI;

public class StageDetailPlayerSlot : MonoBehaviour
{
    public Image affinityIcon;
    public Text squadNumberLabel;
    public Text assignSquad;
    public ItemThumbnail commanderFace;
    public RarityComponent rarityComponent;
    public CommanderStatsMultiplierIcon multiplierIcon;
    public GameObject disabledContainer;
    public Material disabledMaterial;
    public SquadRestrictionController squadRestrictionsController;

    public bool SetLeader(int deckNumber, int leaderId, Const.CommanderStatsMultiplierState statsState = Const.CommanderStatsMultiplierState.Inactive, bool isDead = false, SquadRestrictionsChecker restrictionsChecker = null)
    {
        squadNumberLabel.text = deckNumber.ToString();

        if (leaderId > 0)
        {
            // The callback is assigned before LoadThumbnail so it is in place when loading
            // completes, and it captures isDead from this call.
            commanderFace.OnCompleteCb = delegate(CommonThumbnail.ObjectType objectType, UnityEngine.Object imageObject) {
                if (imageObject != null) {
                    RawImage img = ItemThumbnail.GetRawImageFromItemThumbnail(objectType, imageObject);
                    if (img != null) {
                        if (isDead)
                        {
                            // Instantiating gives this portrait its own material, so setting its
                            // textures leaves the shared disabled material unchanged. The
                            // portrait's mask texture is copied across so the same mask still
                            // applies.
                            Material imageMaterial = Instantiate(disabledMaterial);
                            imageMaterial.mainTexture = img.mainTexture;
                            imageMaterial.SetTexture("_MaskTex", img.material.GetTexture("_MaskTex"));
                            img.material = imageMaterial;
                            img.SetMaterialDirty();
                        }
                    }
                }
            };
            commanderFace.LoadThumbnail(Const.ProductType.Character, leaderId, Const.CharacterAssetType.Portrait);

            var characters = SuperNovaModelManager.Instance.Get<Gamer>().Characters;
            var gamerChar = characters.TryGetValue(leaderId.ToString());
            // The assign-squad label shows only when the gamer does not own the leader.
            assignSquad.gameObject.SetActive(gamerChar == null);
            disabledContainer.SetActive(isDead);
            if (gamerChar != null)
            {
                affinityIcon.gameObject.SetActive(true);
                CharacterStats characterStats = new CharacterStats(gamerChar);
                characterStats.SetStatsMultiplier(statsState);
                CharacterStatsBase.SetAffinityIcon(affinityIcon, (Const.Affinity)characterStats.Character.Affinity);
                rarityComponent.Init(characterStats.Rarity, characterStats.EvolutionSteps);
                multiplierIcon.Init(characterStats);
                // Restrictions take a zero-based slot index, so deck 1 is checked as index 0.
                return squadRestrictionsController.CheckStageSquadRestrictions(restrictionsChecker, deckNumber -1);
            }
        }
        else
        {
            affinityIcon.gameObject.SetActive(false);
            multiplierIcon.gameObject.SetActive(false);
            disabledContainer.SetActive(false);
            // An empty slot still runs the restriction check, with no character and index 0, and
            // its result is discarded.
            squadRestrictionsController.CheckStageSquadRestrictions((CharacterStats)null, null, 0);
        }
        return false;
    }
}
