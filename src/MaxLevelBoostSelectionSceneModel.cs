using System;
using BridaFen.MVP;
using BridaFen.Supernova.Client;

/// <summary>
/// The choice of a material commander to raise BaseCharacter's level cap, opened from the detail
/// screen whose model is DetailModel: the roster in its MaxLevelBoost mode, without the base or an assigned commander.
/// </summary>
public class MaxLevelBoostSelectionSceneModel : RosterTableViewModel {

    public IGamerCharacterStats BaseCharacter { get; protected set; }

    public CommanderDetailModel DetailModel { get; protected set; }

    public MaxLevelBoostSelectionSceneModel(IGamerCharacterStats baseCharacter, CommanderDetailModel detailModel)
        : base(detailModel.Decks, Const.DeckType.Normal, detailModel.RaceBoosts) {
        BaseCharacter = baseCharacter;
        DetailModel = detailModel;
    }

    public override RosterSelectionMode Mode {
        get { return RosterSelectionMode.MaxLevelBoost; }
    }

    protected override bool AdditionalFilter(IGamerCharacterStats stats) {
        return stats.Id != BaseCharacter.Id && !stats.IsAssigned;
    }

    /// <summary>
    /// Spends the material on the base's level cap; the detail screen shows the boost's cutin when
    /// it comes back.
    /// </summary>
    public void Boost(IGamerCharacterStats material, int boostBefore, int boostAfter, Action callback) {
        string param = "{\"char_id\":" + BaseCharacter.Id + ",\"material_id\":" + material.Id + "}";
        Singleton<BBRequest>.Instance.Post<SupernovaResponseData<SyncResponse>>("/character/maxLevelBoost", param, response => {
            DetailModel.MaxLevelBoostParam = new MaxLevelBoostParam(BaseCharacter, material.Id, boostBefore, boostAfter);
            if (callback != null) {
                callback();
            }
        });
    }
}
