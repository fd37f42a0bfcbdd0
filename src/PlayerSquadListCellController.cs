/*
 * Fills one squad list cell: Init hands the character's stats and the optional boost values to the
 * detailed stats view, then loads that character's face portrait by its id.
 */
using UnityEngine;
using UnityEngine.UI;
using BridaFen.MVP;
using BridaFen.Common;

public class PlayerSquadListCellController : MonoBehaviour {

    [SerializeField] private CommanderDetailedStats commanderStats;

    [SerializeField] private ItemThumbnail portrait;

    /// <summary>
    /// Boosts default to 0 so the cell can show unboosted stats.
    /// </summary>
    public void Init(CharacterStats stats, float hpBoost = 0f, float attackBoost = 0f, float defenseBoost = 0f, float wisdomBoost = 0f) {
        commanderStats.InitStageCharacter(stats, hpBoost, attackBoost, defenseBoost, wisdomBoost);
        // The portrait uses the same stats object's Id, so the face always matches the stats shown
        // above.
        portrait.LoadThumbnail(Const.ProductType.Character, stats.Id, Const.CharacterAssetType.Face);
    }
}
