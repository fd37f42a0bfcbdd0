using BridaFen.MVP;
using BridaFen.SuperNova.Api.CharacterManage;
using ThriftMasterData;
using UnityEngine;
using BridaFen.Common;
using BridaFen.SuperNova.Api.ResearchManage;

/// <summary>
/// A drop target for commander slots; dropping does nothing here.
/// </summary>
public class DroppableCommanderSlot : Droppable
{

    protected override void HandleDropped(IDragDropModel dragModel)
    {
    }



    
}
