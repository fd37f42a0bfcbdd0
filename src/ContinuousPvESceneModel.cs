/*
 * After the base class sets up a normal battle, reapplies each player and enemy character's
 * battleBuffs through UpdateBattleBuffs. A team whose data or character list is null is skipped.
 */
using UnityEngine;

public class ContinuousPvESceneModel : PvESceneModel
{
    public override void InitNormalBattle (BattleInitResponse response)
    {
        base.InitNormalBattle (response);

        if (battleInitResponse.player != null && battleInitResponse.player.characters != null)
        {
            foreach (var battleChar in battleInitResponse.player.characters)
            {
                battleChar.UpdateBattleBuffs(battleChar.battleBuffs);
            }
        }

        if (battleInitResponse.enemy != null && battleInitResponse.enemy.characters != null)
        {
            foreach (var battleChar in battleInitResponse.enemy.characters)
            {
                battleChar.UpdateBattleBuffs(battleChar.battleBuffs);
            }
        }
    }
}
