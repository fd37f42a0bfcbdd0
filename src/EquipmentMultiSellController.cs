/*
 * Implements multi-sell for the equipment selection scene. Each list cell's SelectItem toggle adds
 * or removes its EquipmentStats in _selected, capped at _maxMultiDismiss, and the counter, gold
 * total and footer button update on every toggle. The controller hooks the sibling
 * EquipmentSelectionSceneController's cell events only while enabled. SellSelected asks for
 * confirmation, then posts all selected UUIDs to one gear or soul endpoint. After the success
 * popup it leaves multi-select and reloads the list. Cells with no stats or with in-use items
 * never become interactable.
 */
using BridaFen.MVP;
using BridaFen.Supernova.Client;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(EquipmentSelectionSceneController))]
public class EquipmentMultiSellController : BaseMultiSellController 
{
    [SerializeField]
    private BBButton _soul;
    [SerializeField]
    private BBButton _gear;
    [SerializeField]
    private BBButton _material;

    private EquipmentSelectionSceneController _controller;
    private InventoryExpansionController _invController;
    private List<EquipmentStats> _selected;

    /// <summary>
    /// Sums SellValue over the selection, so items worth 100, 250 and 50 give 400. An empty or
    /// missing list gives 0.
    /// </summary>
    protected override int SelectedValue
    {
        get
        {
            if (_selected == null)
            {
                return 0;
            }

            if (_selected.Count == 0)
            {
                return 0;
            }

            int total = 0;

            foreach (var item in _selected)
            {
                total += item.SellValue;
            }

            return total;
        }
    }

    public void SellSelected()
    {
        // An empty selection does nothing. The footer button is also kept non-interactable in that
        // state.
        if (_selected.Count == 0)
            return;
        else
        {
            var ids = new List<int>();
            int total = 0;

            foreach (var item in _selected)
            {
                ids.Add(item.UUID);
                total += item.SellValue;
            }

            string title = string.Format(BBLocalization.Get("popup_title_dismiss_multiple"), _controller.CurrentProductType.ToString());
            // The localized format receives the count, the product type name and the gold total,
            // in that order.
            string message = string.Format(BBLocalization.Get("popup_content_dismiss_multiple"), _selected.Count, _controller.CurrentProductType.ToString(), total);

            var popup = StandardPopupDataModel.CancelOk(
                title,
                message,
                () => {
                    // The endpoint and type are read when OK is pressed. The UUID list was
                    // captured when the popup opened.
                    string endpoint = _controller.CurrentProductType == Const.ProductType.Gear ?
                                        "/gear/sell_gears" : "/soul/sell_souls";
                    SendRequest(ids, endpoint, _controller.CurrentProductType);
                });
            MVPStack.Instance.Push(new Popup(popup, popup.scene));
        }
    }

    protected override void Awake()
    {
        base.Awake();
        // RequireComponent guarantees this component exists. The InventoryExpansionController is
        // fetched the same way but is not required.
        _controller = this.GetComponent<EquipmentSelectionSceneController>();
        _invController = this.GetComponent<InventoryExpansionController>();
        _selected = new List<EquipmentStats>();
    }

    private void OnEnable()
    {
        // Awake has already set _controller by now. The handlers are removed in OnDisable, so a
        // disabled controller receives no cell events.
        _controller.OnInitializeCell += this.InitializeCell;
        _controller.OnInstantiateCell += this.InstantiateCell;
    }

    private void OnDisable()
    {
        _controller.OnInitializeCell -= this.InitializeCell;
        _controller.OnInstantiateCell -= this.InstantiateCell;
    }

    private void InitializeCell(Transform cell)
    {
        EquipmentStats equipStats = cell.GetComponent<EquipmentSlotInitializer>().EquipmentStats;
        SelectItem selectItem = cell.GetComponent<SelectItem>();

        // The cell is reset first, so cells with no stats or with in-use items stay unselectable
        // and unselected.
        selectItem.Interactable = false; // disable it until we deem this should be interactable 
        selectItem.IsSelected = false;

        if (equipStats != null && !equipStats.IsInUse)
        {
            bool isSelected = _selected.Contains(equipStats);
            // Below the limit, every eligible cell can be toggled. At the limit, only
            // already-selected cells can be toggled, so they can still be deselected. With a limit
            // of 10 and 10 selected, unselected cells lock.
            bool interactable = (_selected.Count < _maxMultiDismiss) ? true : isSelected;

            selectItem.Initialize(_enableMultiSelect, isSelected, interactable, (isSelect) =>
            {
                // A select that arrives at the limit is undone on the toggle and nothing is added.
                if (isSelect)
                {
                    // handle the count.
                    if (_selected.Count >= _maxMultiDismiss)
                    {
                        // limit reached. don't let this thing be selected.
                        selectItem.IsSelected = false;
                    }
                    else
                    {
                        _selected.Add(equipStats);
                    }
                }
                else
                {
                    _selected.Remove(equipStats);
                }

                _sellFooterButton.interactable = _selected.Count > 0;
                _numSelected.text = string.Format("{0}/{1}", _selected.Count, _maxMultiDismiss);
                _selectedValue.text = string.Format("{0} Gold", SelectedValue);

                // All registered cells are recomputed, so crossing the limit in either direction
                // locks or unlocks them.
                UpdateInteractableToggles();
            });
        }
    }

    private void UpdateInteractableToggles()
    {
        foreach (var item in _selectItems)
        {
            var cont = item.GetComponent<EquipmentSlotInitializer>();
            EquipmentStats stats = cont != null ? cont.EquipmentStats : null;
            bool condition = stats != null && !stats.IsInUse;

            // Applies the same rule as InitializeCell: the cell must be eligible, and either under
            // the limit or already selected.
            item.Interactable = (condition) && ( _selected.Count < _maxMultiDismiss || item.IsSelected );
        }
    }

    private void InstantiateCell(Transform cell)
    {
        SelectItem selectItem = cell.GetComponent<SelectItem>();

        selectItem.EnableSelection(_enableMultiSelect);
        // Each instantiated cell is kept so later mode changes and limit updates can reach it.
        _selectItems.Add(selectItem);
    }

    protected override void EnableMultiSelect(bool enable)
    {
        base.EnableMultiSelect(enable);

        // The selection is cleared after the base call, so entering or leaving the mode always
        // starts empty.
        _selected.Clear();
        _soul.interactable = !enable;
        _gear.interactable = !enable;
        if (_material != null)
        {
            _material.interactable = !enable;
        }
        // The inventory expansion button is locked while selecting, like the tab buttons.
        _invController.SetExpandButtonState(!enable);

        foreach (var item in _selectItems)
        {
            var cont = item.GetComponent<EquipmentSlotInitializer>();
            EquipmentStats stats = cont != null ? cont.EquipmentStats : null;

            item.EnableSelection(_enableMultiSelect);
            // Each cell is reset to unselected, with interactability decided by eligibility alone,
            // since the selection is empty.
            item.Interactable = (stats != null && !stats.IsInUse);
            item.IsSelected = false;
        }
    }

    private void SendRequest(List<int> ids, string endpoint, Const.ProductType equipmentType)
    {
        // The body is a single "uuids" field holding the selected UUIDs.
        string json = "{\"uuids\":" + LanguageExtensions.ToNiceString(ids.ToArray()) + "}";

        BBRequest.Instance.Post<SupernovaResponseData<EquipmentSellResponse>>(
            endpoint,
            json,
            (response) =>
            {
                // On failure, no popup is shown and multi-select stays on with its selection.
                if (response.Success)
                {
                    string title = string.Format(BBLocalization.Get("popup_title_dismiss_multiple_result"), equipmentType.ToString());
                    // The count and gold figures come from the server's result, not from the
                    // client totals.
                    string message = string.Format(BBLocalization.Get("popup_content_dismiss_multiple_result"), response.Result.Ids.Length, equipmentType.ToString(), response.Result.Price);

                    var popup = StandardPopupDataModel.Ok(
                        title,
                        message,
                        () => {
                            // Multi-select is left before the reload, so the rebuilt cells start
                            // in normal mode.
                            CancelMultiSelect();
                            _controller.Reload();
                        });

                    MVPStack.Instance.Push(new Popup(popup, popup.scene));
                }
         });
    }
}
