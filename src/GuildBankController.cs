/*
 * Routes guild bank UI actions to GuildBankModel. Tab switches set the Buy or Donate state and
 * refresh the matching list. Cell selections update item quantities and the model's selection, and
 * BuyDonate triggers donate or buy by state. Init must run before any other method, since all of
 * them use the stored model.
 */
using ThriftMasterData;
using UnityEngine;

public class GuildBankController : MonoBehaviour
{
    private GuildBankModel _model;

    public void Init(GuildBankModel model)
    {
        _model = model;

        // The screen opens on the Buy tab.
        SwitchTabs(true);
    }

    public void SwitchTabs(bool buy)
    {
        _model.State = buy ? GuildBankModel.BankState.Buy : GuildBankModel.BankState.Donate;

        if (buy)
        {
            _model.State = GuildBankModel.BankState.Buy;
            _model.RefreshBuyList();
        }
        else
        {
            _model.State = GuildBankModel.BankState.Donate;
            _model.RefreshDonateList();
        }
    }

    public void SelectCell(GuildBankItemCell cell, int quantity)
    {
        // A quantity of zero clears the visual selection and, through DeselectCell, also resets
        // QuantitySelected and removes the item from the model's selection.
        if (quantity == 0)
        {
            if (cell.IsSelected)
            {
                cell.IsSelected = false;
            }

            DeselectCell(cell);
        }
        else
        {
            cell.Item.QuantitySelected = quantity;
            _model.AddSelected(cell);
        }
    }

    /// <summary>
    /// Clears the visual selection, zeroes the selected quantity, then removes the cell from the
    /// model's selection.
    /// </summary>
    public void DeselectCell(GuildBankItemCell cell)
    {
        if (cell.IsSelected)
        {
            cell.IsSelected = false;
        }

        cell.Item.QuantitySelected = 0;

        _model.RemoveSelected(cell);
    }

    public void BuyDonate()
    {
        // Any state other than Donate is treated as Buy.
        if (_model.State == GuildBankModel.BankState.Donate)
        {
            _model.TriggerDonateSelected();
        }
        else
        {
            _model.TriggerBuySelected();
        }
    }

    public void Cancel()
    {
        _model.ClearSelected();
    }

    public void Refresh()
    {
        // Any state other than Buy refreshes the donate list.
        if (_model.State == GuildBankModel.BankState.Buy)
        {
            _model.RefreshBuyList();
        }
        else
        {
            _model.RefreshDonateList();
        }
    }

    public void Filter(string filterName)
    {
        _model.Filter(filterName);
    }

    public void Sort(string sortName)
    {
        _model.Sort(sortName);
    }

}
