/// <summary>
/// The choice of a material commander to raise BaseCharacter's level cap, opened from the detail
/// screen whose model is DetailModel.
/// </summary>
public class MaxLevelBoostSelectionSceneModel {

    public IGamerCharacterStats BaseCharacter { get; protected set; }

    public CommanderDetailModel DetailModel { get; protected set; }

    public MaxLevelBoostSelectionSceneModel(IGamerCharacterStats baseCharacter, CommanderDetailModel detailModel) {
        BaseCharacter = baseCharacter;
        DetailModel = detailModel;
    }
}
