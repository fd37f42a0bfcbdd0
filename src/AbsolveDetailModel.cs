/*
 * Scene model for the absolve screen; adds nothing to CharacterDetailModel.
 */
using BridaFen.SceneTransitionManager;
using ThriftMasterData;

public class AbsolveDetailModel : CharacterDetailModel
{
}
