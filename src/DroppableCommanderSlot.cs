/*
 * Drop target whose drop handler does nothing with the dropped model.
 */
using BridaFen.MVP;
using ThriftMasterData;
using UnityEngine;
using BridaFen.Common;

public class DroppableCommanderSlot : Droppable
{

    protected override void HandleDropped(IDragDropModel dragModel)
    {
    }



    
}
