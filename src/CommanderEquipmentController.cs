/*
 * Shows the current commander's equipped stats and equipment slots, and forwards slot and button
 * taps to handlers supplied by the detail scene controller. Init stores those handlers, subscribes
 * UpdateUI to the model's character changes and draws once. UpdateUI switches between normal mode,
 * which shows the unequip-all, swap-all and auto-equip buttons, and slot-choosing mode, which
 * shows a hint, both only when the model shows interactive components. Each redraw fills the slots
 * the character has and hides the rest.
 */
using static Const;
using UnityEngine;
using UnityEngine.UI;

public class CommanderEquipmentController : MonoBehaviour {
    [SerializeField] CommanderDetailedStats characterEquippedStats;
    [SerializeField] EquipmentSlot[] equipments;
    [SerializeField] BBButton unequipAllButton;
    [SerializeField] BBButton swapAllButton;
    [SerializeField] BBButton autoEquipButton;
    [SerializeField] GameObject chooseSlotHint;

    /// <summary>
    /// Shared with the detail scene controller and set in Init, which must run before any redraw.
    /// </summary>
    CommanderDetailModel _model;
    private event System.Action<EquipmentStats, int> onEquipmentClick;
    private event System.Action onSwapAll;
    private event System.Action onUnequipAll;
    private event System.Action onAutoEquip;

    /// <summary>
    /// Any handler may be null, because each forwarding method checks before calling it.
    /// </summary>
    public void Init(CommanderDetailModel model, System.Action<EquipmentStats, int> onEquipmentClick, System.Action swapAll, System.Action unequipAll, System.Action autoEquip){
        this._model = model;
        this.onEquipmentClick = onEquipmentClick;
        this.onSwapAll = swapAll;
        this.onUnequipAll = unequipAll;
        this.onAutoEquip = autoEquip;

        _model.AddCharacterChangeSubscriber (UpdateUI);

        UpdateUI();
    }

    void UpdateUI(){
        var isSelect = _model.IsEquipmentSelect;

        characterEquippedStats.Init (_model.CurrentCharacter, _model.RaceBoosts);
        unequipAllButton.gameObject.SetActive (!isSelect && _model.ShowInteractiveComponents);
        swapAllButton.gameObject.SetActive(!isSelect && _model.ShowInteractiveComponents);
        autoEquipButton.gameObject.SetActive(!isSelect && _model.ShowInteractiveComponents);
        chooseSlotHint.SetActive(isSelect && _model.ShowInteractiveComponents);

        UpdateEquipments ();
    }

    public void OnSwapAll() {
        if (onSwapAll != null) {
            onSwapAll ();
        }
    }

    public void OnUnequipAll() {
        if (onUnequipAll != null) {
            onUnequipAll ();
        }
    }

    public void OnAutoEquip() {
        if (onAutoEquip != null) {
            onAutoEquip ();
        }
    }

    void UpdateEquipments(){
        // Only slots below the character's slot count are shown and bound. With 3 slots and 5 slot
        // objects, indexes 3 and 4 are made transparent and reset.
        for (int i = 0; i < equipments.Length; i++) {
            //active all available equipments
            if (i < _model.CurrentCharacter.Character.NumberOfEquipmentSlots) {
                equipments [i].SetAlpha (1.0f);
                var stats = _model.CurrentCharacter.GetEquipmentAtIndex (i);
                equipments[i].Init(stats, i, _model.ShowInteractiveComponents, OnEquipmentClick);
            } else {
                equipments [i].SetAlpha (0f);
                equipments [i].Reset ();
            }
        }

        // Unequip-all is enabled only when something is equipped; auto-equip is enabled only when
        // the model allows it.
        unequipAllButton.interactable = _model.CurrentCharacter.HasEquipmentEquipped;
        autoEquipButton.interactable = _model.CurrentCharacterCanAutoEquip;
    }

    void OnEquipmentClick(EquipmentStats equipment, int index){
        // Taps are dropped in view-only mode, even though the slot was bound.
        if (onEquipmentClick != null && _model.ShowInteractiveComponents) {
            onEquipmentClick (equipment, index);
        }
    }
}
