using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UI component that contains the art and logic for displaying a
/// source soul on the Awakening [Select Souls] dialog.
/// </summary>
public class SacrificeSoulComponent : MonoBehaviour
{
    /// <summary>
    /// Any serialized reference except overlay, commanderFace and _equipmentBgComponent may be left
    /// unassigned, because their setters skip null.
    /// </summary>
    public ItemThumbnail commanderFace;
    public Image raceIcon;
    public Image affinityIcon;
    public RarityComponent rarityComponent;
    public TextureProxy overlay;
    public GameObject unavailableOverlay;
    public GameObject sacrificedEffect;
    public Text soulName;

    [SerializeField]
    private EquipmentBgComponent _equipmentBgComponent;

    /// <summary>
    /// Initializes soul's details based on the grimoire awakening requirements; otherwise, it will display the soul's details.
    /// </summary>
    /// <param name="requirements">The grimoire awakening requirements (only used if <paramref name="soulId"/> is not greater than <c>0</c>).</param>
    /// <param name="soulId">The current soul's identifier (<c>0</c> if empty).</param>
    /// <param name="soulState">State of the current soul.</param>
    /// <param name="targetStats">The target stats.</param>
    /// <param name="hasMatchingSoul">if set to <c>true</c> [has matching soul].</param>
    public void Init(ThriftMasterData.CharacterAwakening requirements, int soulId, Const.SacrificeSoulState soulState, Const.Stats targetStats, bool hasMatchingSoul)
    {

        var isEnable = soulId > 0;

        if (isEnable)
        {
			var soulStats = new SoulStats(soulId);

			// The null check can never be true after a constructor call, so the background always
			// uses soulStats.Rarity.
			_equipmentBgComponent.SetRarityBg(soulStats == null ? 0 : soulStats.Rarity);

			this.commanderFace.LoadThumbnail (Const.ImageCategory.Product, Const.ProductType.Soul, soulId, Const.CharacterAssetType.Face);
			this.ShowSacrificedEffect (true);
			this.ShowUnavilableOverlay (false);
			this.SetAffinity (soulStats.Affinity, false);
			this.SetRace (soulStats.Race, false);
			this.SetRarity (soulStats.Rarity, true);
			this.SetSoulName (soulStats.Name);
        }
        else if (requirements != null)
        {
            // Each requirement is looked up against targetStats, and a value of 0 or less hides
            // that element, so a slot with no requirements shows no rarity, race or affinity.
            var rarity = requirements.GetRequirement(targetStats, ThriftMasterData.CharacterAwakening.RequirementType.RarityReq);
            this.SetRarity(rarity, rarity > 0);

            var race = requirements.GetRequirement(targetStats, ThriftMasterData.CharacterAwakening.RequirementType.RaceReq);
            this.SetRace(race, race > 0);

            var affinity = requirements.GetRequirement(targetStats, ThriftMasterData.CharacterAwakening.RequirementType.AffinityReq);
            // The affinity icon needs a value above 1, while rarity and race only need a value
            // above 0, so a requirement of exactly 1 hides the affinity icon.
            this.SetAffinity(affinity, affinity > 1);

            // The unavailable overlay shows only on an empty slot and only when the player owns no
            // matching soul; a filled slot always hides it.
            this.ShowUnavilableOverlay(!hasMatchingSoul);
            this.ShowSacrificedEffect(false);
            // Portrait and background are cleared so an empty slot keeps no art from a soul shown
            // on an earlier Init call.
            commanderFace.Clear();
            _equipmentBgComponent.Clear();
        }

        // When soulId is 0 or less and requirements is null, nothing on the slot is touched, so it
        // keeps whatever a previous Init call displayed.
        if (isEnable || requirements != null)
        {
            // The overlay asset depends on both soulState and whether the slot is filled, so the
            // same state can give different art for empty and filled slots.
            overlay.ChangeAsset(AssetPath.GetSoulOverlayPath(soulState, isEnable));
        }
    }

    /// <summary>
    /// Sets the soul Name.
    /// </summary>
    /// <param name="soulText">Soul name</param>
    private void SetSoulName(string soulText)
    {
        if (this.soulName != null)
        {
            this.soulName.text = soulText;
        }
    }

    /// <summary>
    /// Sets the rarity on the soul's portrait.
    /// </summary>
    /// <param name="rarity">The rarity to be displayed.</param>
    /// <param name="isEnabled">if set to <c>true</c> [is enabled].</param>
    private void SetRarity(int rarity, bool isEnabled)
    {
        if (rarityComponent != null)
        {
            // The rarity object is turned off when disabled, so a rarity from an earlier call
            // never stays visible.
            rarityComponent.gameObject.SetActive(isEnabled);

            if (isEnabled)
            {
                rarityComponent.Init(rarity, 0);
            }
        }
    }

    /// <summary>
    /// Sets the race on the soul's portrait.
    /// </summary>
    /// <param name="race">The race to be displayed.</param>
    /// <param name="isEnabled">if set to <c>true</c> [is enabled].</param>
    private void SetRace(int race, bool isEnabled)
    {
        if (raceIcon != null)
        {
            raceIcon.gameObject.SetActive(isEnabled);

            if (isEnabled)
            {
				CharacterStatsBase.SetRaceIcon (raceIcon, (Const.Race)race, null);
            }
        }
    }

    /// <summary>
    /// Sets the affinity on the soul's portrait.
    /// </summary>
    /// <param name="affinity">The affinity to be displayed.</param>
    /// <param name="isEnabled">if set to <c>true</c> [is enabled].</param>
    private void SetAffinity(int affinity, bool isEnabled)
    {
        if (affinityIcon != null)
        {
            affinityIcon.gameObject.SetActive(isEnabled);

            if (isEnabled)
            {
                CharacterStatsBase.SetAffinityIcon(affinityIcon, (Const.Affinity)affinity);
            }
        }
    }

    /// <summary>
    /// Determines whether the unavailable overlay (blue screen) should be displayed.
    /// </summary>
    /// <param name="show">The value used to determine the visibility of the unavailable overlay.</param>
    private void ShowUnavilableOverlay(bool show)
    {
        if (unavailableOverlay != null)
        {
            unavailableOverlay.SetActive(show);
        }
    }

    /// <summary>
    /// Determines whether the sacrificed effect (lock) should be displayed.
    /// </summary>
    /// <param name="show">The value used to determine the visibility of the sacrificed effect.</param>
    private void ShowSacrificedEffect(bool show)
    {
        if (sacrificedEffect != null)
        {
            sacrificedEffect.SetActive(show);
        }
    }
}
