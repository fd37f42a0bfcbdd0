using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The draggable face of a roster cell: a drop reports the swapped commander, and pickup, release
/// and tap go to the RosterCommanderInitializer it belongs to.
/// </summary>
public class DraggableCommanderSlot : Draggable
{
    private RosterCommanderInitializer Cell
    {
        get { return GetComponentInParent<RosterCommanderInitializer>(); }
    }

    public override void OnDropped(IDragDropModel dropModel)
    {
        CommanderDragDropModel model = dropModel as CommanderDragDropModel;
        if (model != null && Cell != null)
        {
            Cell.OnSwap(model.CharacterStats);
        }
    }

    protected override void OnPickup()
    {
        if (Cell != null)
        {
            Cell.OnPickup();
        }
    }

    protected override void OnRelease(PointerEventData eventData)
    {
        if (Cell != null)
        {
            Cell.OnRelease();
        }
    }

    protected override void TriggerClick()
    {
        if (Cell != null)
        {
            Cell.SelectCharacter();
        }
    }
}
