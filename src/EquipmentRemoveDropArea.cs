/*
 * Drop target for taking a material back out. It accepts only drags that carry an
 * EquipmentMaterialDragDropModel and, on a drop, only plays a sound; the slot change itself
 * happens in the drag callbacks.
 */
using UnityEngine;

public class EquipmentRemoveDropArea : Droppable
{
    protected override void HandleDropped(IDragDropModel dragModel)
    {
        SoundManager.Instance.PlaySoundEffect(SoundManager.SoundEffect.Back);
    }

    protected override Draggable AcceptDragSrouce(GameObject dragObj)
    {
        if (dragObj != null)
        {
            EquipmentDraggable drag = dragObj.GetComponent<EquipmentDraggable>();
            if (drag != null)
            {
                EquipmentMaterialDragDropModel model = drag.GetModel() as EquipmentMaterialDragDropModel;
                if (model != null)
                {
                    return drag;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Hides the area when the application is paused; otherwise the scene hides it only when a
    /// material drag is released.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            gameObject.SetActive(false);
        }
    }
}
