/*
 * Fills two stat panels for a commander and tints its four stat icons. Init draws the base panel
 * with zero boosts and the boosted panel with each equipment bonus as a fraction of the stat
 * without equipment. InitStageCharacter fills only the boosted panel, using the boosts exactly as
 * the caller gives them. A panel left unassigned is skipped, but the icons are recoloured on every
 * call.
 */
using static Const;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows base stats and stats with equipment bonuses as fractions of the unequipped stats.
/// </summary>
public class CommanderDetailedStats : MonoBehaviour
{
    [SerializeField] private Image hpIcon;
    [SerializeField] private Image atkIcon;
    [SerializeField] private Image defIcon;
    [SerializeField] private Image wisIcon;

    [SerializeField] private CharacterInfoInitializer baseStatsInitializer;
    [SerializeField] private CharacterInfoInitializer boostedStatsInitializer;

    public void Init(IGamerCharacterStats stats, List<RaceMatchBonus> raceBoosts)
    {
        if(baseStatsInitializer != null)
        {
            // Zero boosts make this the base view.
            baseStatsInitializer.Initialize(stats, raceBoosts, 0, 0, 0, 0);
        }

        if (boostedStatsInitializer != null)
        {
            var equipmentStatBoost = stats.GetEquipmentStatBoost();
            var statsWithoutEquipments = stats.GetAllStatsWithoutEquipments();

            // Calculate equipment stats boost relative to the stats without equipments
            var pHpDiff     = (float)equipmentStatBoost.Hp      / (float)statsWithoutEquipments.Hp;
            var pAtkDiff    = (float)equipmentStatBoost.Attack  / (float)statsWithoutEquipments.Attack;
            var pDefDiff    = (float)equipmentStatBoost.Defense / (float)statsWithoutEquipments.Defense;
            var pWisDiff    = (float)equipmentStatBoost.Wisdom  / (float)statsWithoutEquipments.Wisdom;

            boostedStatsInitializer.Initialize(stats, raceBoosts, pHpDiff, pAtkDiff, pDefDiff, pWisDiff);
        }

        InitIconColor (stats);
    }

    /// <summary>
    /// The base panel is not touched here, so it keeps whatever an earlier Init drew.
    /// </summary>
    public void InitStageCharacter(CharacterStats stats, float hpBoost, float atkBoost, float defBoost, float wisBoost)
    {
        if (boostedStatsInitializer != null)
        {
            boostedStatsInitializer.InitWithStageCharacter(stats, hpBoost, atkBoost, defBoost, wisBoost);
        }

        InitIconColor (stats);
    }

    private void InitIconColor (IGamerCharacterStats stats) {
        // Stats with a soul unlock get the awakening color, others white.
        hpIcon.color  = stats.HpUnlockSoul  >  0 ? Const.AwakenIconColor : Color.white;
        atkIcon.color = stats.AttackUnlockSoul  >  0 ? Const.AwakenIconColor : Color.white;
        defIcon.color = stats.DefenseUnlockSoul >  0 ? Const.AwakenIconColor : Color.white;
        wisIcon.color = stats.WisdomUnlockSoul  >  0 ? Const.AwakenIconColor : Color.white;
    }

    /// <summary>
    /// Either getter returns null when that panel is unassigned in the inspector.
    /// </summary>
    public CharacterInfoInitializer GetBaseStatsInitializer()
    {
        return baseStatsInitializer;
    }

    public CharacterInfoInitializer GetBoostedStatsInitializer()
    {
        return boostedStatsInitializer;
    }
}
