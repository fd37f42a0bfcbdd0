/*
 * List cell on the conversion screen that can be dragged into a material slot and shows a label
 * when its item is already in one. Initialize wires the release and click callbacks and sets the
 * item as the drag payload; SetAssigned then sets the label and whether the cell can be dragged.
 */
using System;
using UnityEngine;

public class EquipmentConvertSelectionSlot : EquipmentSlotInitializer
{
    [SerializeField]
    private GameObject _assignedLabel;

    [SerializeField]
    private EquipmentDraggable _draggable;

    public void Initialize(EquipmentStats equipmentStats, string sortMode, string filterMode, Action onRelease,
        Action<EquipmentStats> onClick)
    {
        Initialize(equipmentStats, sortMode, filterMode, onClick);

        _draggable.SetActions(null, null, onRelease, OnButtonClick);
        _draggable.SetModel(new EquipmentDragDropModel(equipmentStats));
    }

    public void SetAssigned(bool isAssigned)
    {
        _assignedLabel.SetActive(isAssigned);
        // Empty cells and items that are already assigned cannot be dragged.
        _draggable.enableDrag = EquipmentStats != null && !isAssigned;
    }
}
