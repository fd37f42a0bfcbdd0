/*
 * Prepares a stage unit's characters, and the stat boosts from its stage buffs, for the squad list
 * popup. The constructor collects the effects of every stage buff on the unit, stacks them, and
 * reads the attack, defense and wisdom boosts from the stacked set; the HP boost is fixed at zero.
 */
using BridaFen.MVP;
using UnityEngine;
using System.Collections.Generic;

public class PlayerSquadListPopupModel : PopupModel {

    private Dictionary<int, BuffEffectWrapper> stageBuffEffects = new Dictionary<int, BuffEffectWrapper>();

    public PlayerSquadListPopupModel(GamerCurrentStage.GamerStageUnit unit) {

        scene = BridaFen.MVP.SceneName.PlayerSquadListScene;
        Characters = BuildCharactersFromUnit(unit);
        
        List<BuffEffectWrapper> buffEffects = new List<BuffEffectWrapper>();
        foreach (var buff in unit.StageBuffs.Values) {
            buffEffects.AddRange(ThriftMasterData.StageBuff.GetBuffEffects(buff.BuffId, buff.value));
        }
        stageBuffEffects = BuffEffectWrapper.StackEffects(buffEffects);

        this.HpBoost = 0f;
        this.AttackBoost = BuffEffectWrapper.GetStatsBoost(stageBuffEffects, Const.Stats.Attack);
        this.DefenseBoost = BuffEffectWrapper.GetStatsBoost(stageBuffEffects, Const.Stats.Defense);
        this.WisdomBoost = BuffEffectWrapper.GetStatsBoost(stageBuffEffects, Const.Stats.Wisdom);
    }

    public float HpBoost { get; private set; }
    public float AttackBoost { get; private set; }
    public float DefenseBoost { get; private set; }
    public float WisdomBoost { get; private set; }

    public IEnumerable<CharacterStats> Characters { get; private set; }

    /// <summary>
    /// Because this method uses yield, Characters is lazy: each time the sequence is enumerated, it
    /// reads unit.Characters again and builds new StageCharacterStats objects.
    /// </summary>
    private IEnumerable<CharacterStats> BuildCharactersFromUnit(GamerCurrentStage.GamerStageUnit unit) {
        foreach (var character in unit.Characters.Values) {
            yield return new StageCharacterStats(character, character.ClassId);
        }
    }

}
