/*
 * Equipment drag handle that forwards the base Draggable events to callbacks given through
 * SetActions. Each callback may be null and is then skipped, so callers pass null for events they
 * do not use. OnDropped reports only EquipmentDragDropModel payloads, passing on their item.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class EquipmentDraggable : Draggable
{
    private Action<EquipmentStats> _onDropped;
    private Action _onPickup;
    private Action _onRelease;
    private Action _onClick;

    /// <summary>
    /// Replaces all four callbacks at once; a null argument clears that callback.
    /// </summary>
    public void SetActions(Action<EquipmentStats> onDropped, Action onPickup, Action onRelease, Action onClick)
    {
        _onDropped = onDropped;
        _onPickup = onPickup;
        _onRelease = onRelease;
        _onClick = onClick;
    }

    public override void OnDropped(IDragDropModel dropModel)
    {
        EquipmentDragDropModel model = dropModel as EquipmentDragDropModel;
        if (model != null && _onDropped != null)
        {
            _onDropped(model.EquipmentStats);
        }
    }

    protected override void OnPickup()
    {
        if (_onPickup != null)
        {
            _onPickup();
        }
    }

    protected override void OnRelease(PointerEventData eventData)
    {
        if (_onRelease != null)
        {
            _onRelease();
        }
    }

    protected override void TriggerClick()
    {
        if (_onClick != null)
        {
            _onClick();
        }
    }
}
