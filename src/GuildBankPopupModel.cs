/*
 * State of the guild bank quantity popup: the item, buy or donate mode, the remaining purchase
 * allowance and the chosen count. The count starts at 1 and is clamped after every change. Select
 * and Cancel pass the model to the callbacks given by the opener.
 */
using BridaFen.MVP;
using System;
using UnityEngine;

public class GuildBankPopupModel : PopupModel
{
    public GuildBankItem Item { get; private set; }

    public GuildBankModel.BankState State { get; private set; }

    public int SelectedCount { get; private set; }

    public int SaleAmount
    {
        // Recomputed on every read from the per-unit trade price; any state other than Buy uses
        // the donate price. A unit price of 50 with 3 selected gives 150.
        get
        {
            int sale = 0;
            if (State == GuildBankModel.BankState.Buy)
            {
                sale = ThriftMasterData.GuildBankTrade.GetBuyAmount(Item.ProductType, Item.ProductId) * SelectedCount;
            }
            else
            {
                sale = ThriftMasterData.GuildBankTrade.GetDonateAmount(Item.ProductType, Item.ProductId) * SelectedCount;
            }
            return sale;
        }
    }

    public int RemainingPurchaseCount { get; private set; }

    private Action<GuildBankPopupModel> _onSelect;
    private Action<GuildBankPopupModel> _onCancel;

    public GuildBankPopupModel(Action<GuildBankPopupModel> onSelect,
                               Action<GuildBankPopupModel> onCancel,
                               GuildBankModel.BankState state,
                               int remainingPurchaseCount,
                               GuildBankItem item)
    {
        scene = SceneName.GuildBankPopUpScene;

        this.State = state;
        this.Item = item;
        this.SelectedCount = 1;
        this.RemainingPurchaseCount = remainingPurchaseCount;

        ClampSelectCount();

        _onSelect = onSelect;
        _onCancel = onCancel;
    }

    public void Select()
    {
        if (_onSelect != null)
        {
            _onSelect(this);
        }
    }

    public void Cancel()
    {
        // The cancel callback always sees a count of 0.
        SelectedCount = 0;
        if (_onCancel != null)
        {
            _onCancel(this);
        }
    }

    private void ClampSelectCount()
    {
        // Clamps to 1..QuantityAvailable, then caps at the remaining purchase count, which can
        // push it below 1. With 5 available and 0 remaining, the count becomes 0.
        SelectedCount = Mathf.Clamp(SelectedCount, 1, Item.QuantityAvailable);
        SelectedCount = Math.Min(SelectedCount, RemainingPurchaseCount);
    }

    public int Increment()
    {
        SelectedCount++;
        ClampSelectCount();
        return SelectedCount;
    }

    public int Decrement()
    {
        // From 1, decrementing gives 0, and the clamp brings it back to 1 when both limits allow.
        SelectedCount--;
        ClampSelectCount();
        return SelectedCount;
    }
}
