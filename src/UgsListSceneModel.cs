/*
 * Snapshots the UGS tier table and the player's UGS power once, when constructed; later changes
 * are not reflected until a new model is made.
 */
using BridaFen.Common;
using System.Collections.Generic;
using ThriftMasterData;

public class UgsListSceneModel
{
    public UgsListSceneModel()
    {
        UgsTiers = SuperNovaModelManager.Instance.Get<MasterData>().UgsDeckTier;
        PlayerUgsPower = SuperNovaModelManager.Instance.Get<Gamer>().UgsDecks.CalculateUgsPower();
    }

    public Dictionary<int, UgsDeckTier> UgsTiers { private set; get; }

    public float PlayerUgsPower { private set; get; }
}
