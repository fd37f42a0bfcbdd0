/*
 * PvE battle model whose attacker side comes from the current stage in the shared model manager.
 */
using ThriftMasterData;

public class PvESceneModel : BattleBaseModel
{
	public PvESceneModel()
	{			
	}

	public override bool IsPlayerAttacker
	{
		get {
			var currentStageModel = BridaFen.Common.SuperNovaModelManager.Instance.Get<GamerCurrentStage>();
			return currentStageModel.IsPlayerAttacker;
		}
	}		
}
