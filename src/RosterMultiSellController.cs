/*
 * Adds multi-select dismissal of commanders to the roster screen it sits on. Cells arrive through
 * the scene controller's events: each new cell's toggle is registered in _selectItems, and each
 * initialize rebinds the toggle for sellable commanders. Toggling keeps _selected within
 * _maxMultiDismiss, updates the count, the gold total and the sell button, and refreshes which
 * toggles can be clicked. SellSelected confirms the total and posts the ids; on success a result
 * popup's OK leaves multi-select and reloads the list. Entering or leaving multi-select clears the
 * selection, and the expand button is enabled only outside multi-select.
 */
using BridaFen.Supernova.Client;
using BridaFen.MVP;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RosterSelectionSceneController))]
public class RosterMultiSellController : BaseMultiSellController 
{
    RosterSelectionSceneController _controller;
    InventoryExpansionController _invController;
    List<CharacterStats> _selected;

    /// <summary>
    /// Sums DismissGold over the selection, 0 when empty; e.g. commanders worth 50 and 120 give
    /// 170.
    /// </summary>
    protected override int SelectedValue 
    {
        get 
        {
            if(_selected == null || _selected.Count == 0)
            {
                return 0;
            }

            var value = 0;

            foreach (var select in _selected)
            {
                value += select.Character.DismissGold;
            }

            return value;
        }
    }

    public void SellSelected()
    {
        if (_selected.Count == 0)
        {
            return;
        }

        // The ids and the total are captured here, so the request posts exactly the commanders
        // listed in the confirm popup even if the selection changes before OK.
        var ids = new List<int>();
        var sellValue = 0;

        foreach (var select in _selected)
        {
            ids.Add(select.Character.Id);
            sellValue += select.Character.DismissGold;
        }

        var title = string.Format(BBLocalization.Get("popup_title_dismiss_multiple"), "Commander");
        var content = string.Format(BBLocalization.Get("popup_content_dismiss_multiple"),
            _selected.Count,
            "Commander",
            sellValue);

        var model = StandardPopupDataModel.CancelOk(title, content, () => SendRequest(ids), null);
        Singleton<MVPStack>.Instance.Push(new Popup(model, model.scene));
    }

    protected override void Awake()
    {
        // Sibling components are fetched here because Awake runs before OnEnable, which subscribes
        // through _controller.
        base.Awake();
        _controller = GetComponent<RosterSelectionSceneController>();
        _invController = GetComponent<InventoryExpansionController>();
        _selected = new List<CharacterStats>();
    }

    void OnEnable()
    {
        // Subscribed while enabled and removed in OnDisable, so a disabled controller stops
        // handling cells.
        _controller.OnInitializeCell += InitializeCell;
        _controller.OnInstantiateCell += InstantiateCell;
    }

    void OnDisable()
    {
        _controller.OnInitializeCell -= InitializeCell;
        _controller.OnInstantiateCell -= InstantiateCell;
    }

    void InitializeCell(Transform cell)
    {
        var commander = cell.GetComponent<RosterCommanderInitializer>().GetCharacter();
        var selectItem = cell.GetComponent<SelectItem>();
        // Cells are reused, so each initialize first resets the toggle to unselected and not
        // clickable. Only sellable commanders are rebound: a commander already in _selected stays
        // selected, and others can be picked only while the selection is under the limit.
        selectItem.Interactable = false;
        selectItem.IsSelected = false;

        if (commander != null && commander.CanSell)
        {
            var isSelected = _selected.Contains(commander);
            var canSelect = _selected.Count < _maxMultiDismiss || isSelected;

            selectItem.Initialize(_enableMultiSelect, isSelected, canSelect, selected =>
            {
                if (selected)
                {
                    // The limit is checked again at toggle time; past it, the toggle is switched
                    // back off instead of adding the commander.
                    if (_selected.Count >= _maxMultiDismiss)
                    {
                        selectItem.IsSelected = false;
                    }
                    else
                    {
                        _selected.Add(commander);
                    }
                }
                else
                {
                    _selected.Remove(commander);
                }

                _sellFooterButton.interactable = _selected.Count > 0;                
                _numSelected.text = string.Format("{0}/{1}", _selected.Count, _maxMultiDismiss);
                _selectedValue.text = string.Format("{0} Gold", SelectedValue);
                UpdateInteractableToggles();
            });
        }
    }

    /// <summary>
    /// Runs over every cell after each toggle. With a limit of 3 and 3 selected, only the selected
    /// cells stay clickable, so they can still be deselected.
    /// </summary>
    void UpdateInteractableToggles()
    {
        foreach (var select in _selectItems)
        {
            var commander = select.GetComponent<RosterCommanderInitializer>();
            var character = commander != null ? commander.GetCharacter() : null;
            var canSellCharacter = character != null && character.CanSell;

            select.Interactable = canSellCharacter && (_selected.Count < _maxMultiDismiss || select.IsSelected);
        }
    }

    void InstantiateCell(Transform cell)
    {
        var selectItem = cell.GetComponent<SelectItem>();
        selectItem.EnableSelection(_enableMultiSelect);
        _selectItems.Add(selectItem);
    }

    protected override void EnableMultiSelect(bool enable)
    {
        base.EnableMultiSelect(enable);
        // The expand button can be clicked only outside multi-select, and its own cap check still
        // applies.
        _invController.SetExpandButtonState(!enable);

        _selected.Clear();
        
        foreach (var select in _selectItems)
        {
            var commander = select.GetComponent<RosterCommanderInitializer>();
            var character = commander != null ? commander.GetCharacter() : null;

            select.EnableSelection(_enableMultiSelect);
            select.Interactable = character != null && character.CanSell;
            select.IsSelected = false;
        }
    }

    void SendRequest(List<int> ids)
    {
        // The body is a JSON object whose char_ids value is the ids array written out by
        // ToNiceString.
        var postBody = "{\"char_ids\":" + ids.ToArray().ToNiceString() + "}";

        Singleton<BBRequest>.Instance.Post("/character/dismiss", postBody, (SupernovaResponseData<DismissResponse> response) =>
        {
            if (response.Success)
            {
                var messageTitle = string.Format(BBLocalization.Get("popup_title_dismiss_multiple_result"), "Commander");
                var messageContent = string.Format(BBLocalization.Get("popup_content_dismiss_multiple_result"),
                    ids.Count, "Commander", response.Result.GoldAwarded);

                var stackModel = StandardPopupDataModel.Ok(messageTitle, messageContent, () =>
                {
                    // After the result popup is dismissed, multi-select is left first and then the
                    // list is reloaded.
                    CancelMultiSelect();
                    _controller.Reload();
                });

                Singleton<MVPStack>.Instance.Push(new Popup(stackModel, stackModel.scene));
            }
        });
    }
}
