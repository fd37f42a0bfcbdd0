/*
 * Drives one material slot of an equipment conversion screen through drag and drop. Initialize
 * hands the equipment to the base initializer, routes the draggable's drop, pickup and release and
 * the droppable's drop to this slot's handlers, and stores the caller's callbacks with the slot's
 * material index. Each handler updates the laser beam first, then forwards to the caller's
 * callback if one was given. _currentRarity is set only when equipment is dropped onto the slot,
 * and it decides which beam shows.
 */
using UnityEngine;
using System;

public class EquipmentConvertMaterialSlot : EquipmentSlotInitializer
{
    [SerializeField]
    private EquipmentDraggable _draggable;

    [SerializeField]
    private EquipmentDroppable _droppable;

    [SerializeField]
    private GameObject _addMaterialHint;

    [SerializeField]
    private GameObject _equipmentUI;

    [SerializeField]
    private GameObject _laserBeam;

    [SerializeField]
    private GameObject _rareLaserBeam;

    /// <summary>
    /// The two index-taking callbacks receive _materialIndex, so one handler can serve several
    /// slots and still tell them apart.
    /// </summary>
    private Action<int, EquipmentStats> _onDropReceived;
    private Action<int, EquipmentStats> _onDropped;
    private Action _onPickup;
    private Action _onRelease;

    private int _materialIndex;

    private int _currentRarity;

    /// <summary>
    /// A null equipmentStats makes an empty slot: dragging is off and the add material hint is
    /// shown.
    /// </summary>
    public void Initialize(EquipmentStats equipmentStats, string sortMode, string filterMode, Action<EquipmentStats> onClick, Action onPickup, Action onRelease, int materialIndex, Action<int, EquipmentStats> onDropReceived, Action<int, EquipmentStats> onDropped)
    {
        this.Initialize(equipmentStats, sortMode, filterMode, onClick);
        // The draggable reports to this slot's handlers, not to the caller, so the beam changes
        // before the caller is told.
        _draggable.SetActions(this.OnDropped, this.OnPickup, this.OnRelease, this.OnButtonClick);
        _draggable.SetModel(new EquipmentMaterialDragDropModel(equipmentStats));
        _draggable.enableDrag = equipmentStats != null;
        _droppable.SetActions(OnMaterialDropped);

        _equipmentUI.SetActive(equipmentStats != null);
        ShowAddMaterialHintText(equipmentStats == null);

        // _currentRarity is not reset here, so a reinitialized slot keeps the rarity of the last
        // drop for its beam.
        _materialIndex = materialIndex;
        _onDropReceived = onDropReceived;
        _onDropped = onDropped;
        _onPickup = onPickup;
        _onRelease = onRelease;
    }

    public void ShowAddMaterialHintText(bool show)
    {
        _addMaterialHint.SetActive(show);
    }

    private void OnMaterialDropped(EquipmentStats equipmentDropped)
    {
        // An empty drop resets rarity to 0, which shows no beam.
        _currentRarity = (equipmentDropped != null) ? equipmentDropped.Rarity : 0;
        this.SetLaserBeamActive(true);

        if (this._onDropReceived != null)
        {
            this._onDropReceived(this._materialIndex, equipmentDropped);
        }
    }

    /// <summary>
    /// Receives the equipment of the area this slot's item was dropped on, unlike
    /// OnMaterialDropped, which handles items dropped onto this slot.
    /// </summary>
    private void OnDropped(EquipmentStats dropAreaEquipment)
    {
        if (this._onDropped != null)
        {
            this._onDropped(this._materialIndex, dropAreaEquipment);
        }
    }

    private void OnPickup()
    {
        // Passing false hides both beams while the item is being dragged.
        this.SetLaserBeamActive(false);

        if (this._onPickup != null)
        {
            this._onPickup();
        }
    }

    private void OnRelease()
    {
        // Release restores the beam that pickup hid, matching the last dropped rarity.
        this.SetLaserBeamActive(true);

        if (this._onRelease != null)
        {
            this._onRelease();
        }
    }

    private void SetLaserBeamActive(bool active)
    {
        // Rarity 1 to 4 shows the normal beam and 5 or more the rare one; only one is ever active.
        _laserBeam.SetActive(active && _currentRarity > 0 && _currentRarity < Const.RareConvertRarity);
        _rareLaserBeam.SetActive(active && _currentRarity >= Const.RareConvertRarity);
    }
}
