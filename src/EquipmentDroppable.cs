/*
 * Drop target that accepts any EquipmentDraggable whose model is an EquipmentDragDropModel and
 * reports the dropped item through the callback set in SetActions.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class EquipmentDroppable : Droppable
{
    private Action<EquipmentStats> _onDropReceived;

    public void SetActions(Action<EquipmentStats> onDropReceived)
    {
        _onDropReceived = onDropReceived;
    }

	/// <summary>
	/// Returns null to refuse objects without an EquipmentDraggable or with a different model type.
	/// </summary>
	protected override Draggable AcceptDragSrouce(GameObject dragObj)
	{
        if (dragObj != null)
        {
            EquipmentDraggable drag = dragObj.GetComponent<EquipmentDraggable>();
            if (drag != null)
            {
                EquipmentDragDropModel model = drag.GetModel() as EquipmentDragDropModel;
                if (model != null)
                {
                    return drag;
                }   
            }
        }
        return null;
	}

    /// <summary>
    /// The sound plays only when a callback is set and the payload has the right type.
    /// </summary>
    protected override void HandleDropped(IDragDropModel dragModel)
    {
        EquipmentDragDropModel model = dragModel as EquipmentDragDropModel;
        if (model != null && _onDropReceived != null)
        {
            _onDropReceived(model.EquipmentStats);
            SoundManager.Instance.PlaySoundEffect(SoundManager.SoundEffect.SetToDeck);
        }
    }
}
