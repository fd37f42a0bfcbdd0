using System;
using UnityEngine;
using BridaFen.Common;
using BridaFen.MVP;
using BridaFen.Supernova.Client;

/// <summary>
/// Starts a battle that costs energy. With the energy there it starts at once; otherwise it offers
/// to refill the energy for premium currency through the refill endpoint (api). A refill does not
/// start the battle: buyEnergySuccess unlocks the caller's input for another attempt, as declining
/// does. A cost above the maximum energy can never be paid and ends in startEnergyFail.
/// </summary>
public class StartEnergyBattle
{
    readonly Action startBattleCallback;
    readonly string api;
    readonly Func<int> getEnergyCost;
    readonly int maxEnergy;
    readonly Func<int> getEnergy;
    readonly Func<int> getRefillPrice;
    readonly Action buyEnergySuccess;
    readonly Action startEnergyFail;
    readonly string energyIsFullTitle;
    readonly string energyIsFullMessage;
    readonly string energyIsFullTip;

    public StartEnergyBattle(Action startBattleCallback, string api, int energyCost, int maxEnergy, Func<int> getEnergy, Func<int> getRefillPrice,
        Action buyEnergySuccess, Action startEnergyFail, string energyIsFullTitle, string energyIsFullMessage, string energyIsFullTip)
    {
        this.startBattleCallback = startBattleCallback;
        this.api = api;
        this.getEnergyCost = () => energyCost;
        this.maxEnergy = maxEnergy;
        this.getEnergy = getEnergy;
        this.getRefillPrice = getRefillPrice;
        this.buyEnergySuccess = buyEnergySuccess;
        this.startEnergyFail = startEnergyFail;
        this.energyIsFullTitle = energyIsFullTitle;
        this.energyIsFullMessage = energyIsFullMessage;
        this.energyIsFullTip = energyIsFullTip;
    }

    /// <summary>
    /// Without a maximum the cost is always payable after a refill; abort ends the flow without a start.
    /// </summary>
    public StartEnergyBattle(Action start, string api, Func<int> getEnergyRequired, Func<int> getEnergyRemaining, Func<int> getRefillCost, Action abort)
        : this(start, api, 0, int.MaxValue, getEnergyRemaining, getRefillCost, abort, abort,
            BBLocalization.Get("popup_title_energy_refill"), BBLocalization.Get("popup_content_energy_refill"), string.Empty)
    {
        getEnergyCost = getEnergyRequired;
    }

    public void Begin(MonoBehaviour owner)
    {
        int cost = getEnergyCost();
        if (cost > maxEnergy)
        {
            Call(startEnergyFail);
            return;
        }
        if (getEnergy() >= cost)
        {
            Call(startBattleCallback);
            return;
        }

        int price = getRefillPrice();
        string message = string.Format(energyIsFullMessage, price);
        if (!string.IsNullOrEmpty(energyIsFullTip))
        {
            message += "\n" + energyIsFullTip;
        }
        var popup = StandardPopupDataModel.CancelOk(energyIsFullTitle, message, () => Refill(price), () => Call(buyEnergySuccess));
        Singleton<MVPStack>.Instance.Push(new Popup(popup, popup.scene), StackBehaviour.None);
    }

    /// <summary>
    /// Pays the refill with premium currency; a balance below the price gets the not-enough popup
    /// and no request.
    /// </summary>
    void Refill(int price)
    {
        ASCBalance.SyncBalance(true, balance => {
            if (balance.Balance < price)
            {
                var popup = StandardPopupDataModel.Ok(BBLocalization.Get("not_enough_asc_title"),
                    string.Format(BBLocalization.Get("not_enough_asc_msg"), price, balance.Balance), () => Call(buyEnergySuccess));
                Singleton<MVPStack>.Instance.Push(new Popup(popup, popup.scene), StackBehaviour.None);
                return;
            }
            Singleton<BBRequest>.Instance.Post<SupernovaResponseData<GamerSyncResponse>>(api, "{}", response => {
                if (response.Success)
                {
                    balance.Balance -= price;
                    SuperNovaModelManager.Instance.Set<ASCBalance>(balance);
                }
                Call(buyEnergySuccess);
            });
        });
    }

    static void Call(Action action)
    {
        if (action != null)
        {
            action();
        }
    }
}
