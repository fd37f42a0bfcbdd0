/// <summary>
/// Model of BattleScene: the battle to play; its type (RaidBossSceneModel, PvESceneModel,
/// PvPSceneModel) picks the controller.
/// </summary>
public class BattleSceneModel
{
	public BattleBaseModel battleModel;

	public BattleSceneModel(BattleBaseModel battleModel)
	{
		this.battleModel = battleModel;
	}
}
