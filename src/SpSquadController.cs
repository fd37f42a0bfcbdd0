/*
 * Extends the squad screen with strategy-point spending. A budget comes from the deck type and the
 * current event, can be raised by consumed boost items and is clipped to a hard cap; it is shown
 * against what the decks' mods consume. Init fixes up cooldown mods, wires each SquadModController
 * to this class's cost checks and refresh callbacks by deck index, and hooks each squad's deck
 * refresh so mods and totals are recomputed. Boost items are used through a server request,
 * counted, and reported by ReportSpBoost.
 */
using System.Collections.Generic;
using BridaFen.Common;
using BridaFen.MVP;
using BridaFen.Supernova.Client;
using UnityEngine;
using UnityEngine.UI;

public class SpSquadController : SquadController
{
    [SerializeField] GameObject editModeOverlay;
    [SerializeField] Text editModeButtonText;
    [SerializeField] Text totalPointsText;
    [SerializeField] Button spBoostButton;
    [SerializeField] Text spBoostText;
    [SerializeField] Color increasedSpColor;
    [SerializeField] Color maxSpColor;

    [SerializeField] SquadModController[] squadModControllers;

    /// <summary>
    /// Holds the budget minus consumed points. It is written through RemainingPoints so the label
    /// stays in step.
    /// </summary>
    int _remainingPoints;
    bool _isEditMode;

    GamerSpDeck spDeck;

    /// <summary>
    /// Counts the boost items used while this screen is open. It is reset in Init and only sent out
    /// by ReportSpBoost.
    /// </summary>
    int analyticItemsUsed;

    int DefaultPoints
    {
        get
        {
            // An event that forbids SP gives a budget of zero whatever the deck type.
            if (currentEvent != null && currentEvent.SpUsageSwitch == Const.EventSpUsage.NO_SP)
            {
                return 0;
            }

            var defaultPoints = 0;
            if (model.DeckType == Const.DeckType.Ugs)
            {
                defaultPoints += ThriftMasterData.KeyValue.GetIntValue("default_ugs_points", 100);
            }
            else if (model.DeckType == Const.DeckType.Platoon)
            {
                defaultPoints += ThriftMasterData.KeyValue.GetIntValue("default_platoon_sp", 100);
            }
        
            // Example: a Ugs deck with the default of 100, two items used and a boost of 20 gives
            // 140, and a hard cap of 120 lowers that to 120. Deck types other than Ugs and Platoon
            // start from 0.
            if (currentEvent != null)
            {
                defaultPoints += ItemsUsed * currentEvent.SpItemBoost;
                if (currentEvent.SpHardCap > 0)
                {
                    defaultPoints = Mathf.Min(defaultPoints, currentEvent.SpHardCap);
                }
            }

            return defaultPoints;
        }
    }

    public int RemainingPoints
    {
        get
        {
            return _remainingPoints;
        }
        set
        {
            _remainingPoints = value;
            var defaultPoints = DefaultPoints;
            // The budget is tinted only when items have raised it: maxSpColor once it has reached
            // the cap, otherwise increasedSpColor. An example label is 30/140 with the 140
            // colored.
            if (currentEvent != null && currentEvent.SpUsageSwitch == Const.EventSpUsage.WITH_ITEMS &&
                defaultPoints > 0 && ItemsUsed > 0)
            {
                var color = currentEvent.SpHardCap > 0 && defaultPoints >= currentEvent.SpHardCap ? maxSpColor : increasedSpColor;
                totalPointsText.text = string.Format("{0}/<color=#{2}>{1}</color>", _remainingPoints, 
                    defaultPoints, color.ToHexStringRGBA());
            }
            else
            {
                totalPointsText.text = string.Format("{0}/{1}", _remainingPoints, defaultPoints); 
            }
            
        }
    }

    bool IsEditMmode
    {
        get
        {
            return _isEditMode;
        }
        set
        {
            _isEditMode = value;
            EnableModEditMode(value);
        }
    }

    int ItemsUsed
    {
        get
        {
            // Finds the event's SP item among the gamer's used items for this event. The result is
            // zero outside item-based events or when nothing was used.
            if (currentEvent == null || currentEvent.SpUsageSwitch != Const.EventSpUsage.WITH_ITEMS)
            {
                return 0;
            }

            var eventData = SuperNovaModelManager.Instance.Get<Gamer>().GetGamerEvent(currentEvent.Id);
            if (eventData != null && eventData.SpItemsUsed != null)
            {
                var item = System.Array.Find(eventData.SpItemsUsed, d => currentEvent.SpItemId == d.Id);
                if (item != null)
                {
                    return item.Amount;
                }
            }
            
            return 0;
        }
    }
    
    public void SetSquads(List<SquadInitializer> squadsInitializers)
    {
        squads = squadsInitializers.ToArray();
    }

    public void SetModControllers(List<SquadModController> modControllers)
    {
        squadModControllers = modControllers.ToArray();
    }

    public override void Init(SquadModel model, EventStatus.Event evt = null, long stageId = -1)
    {
        base.Init(model, evt, stageId);
        
        // Points and mod wiring apply only when the decks are a GamerSpDeck. Otherwise the budget
        // is shown with nothing consumed.
        spDeck = model.Decks as GamerSpDeck;
        if (spDeck != null)
        {
            var decks = spDeck.GetDecks();
            foreach (var deck in decks)
            {
                deck.FixCooldownModForAll();
            }
        }

        analyticItemsUsed = 0;
        
        // Set on the field before the mod controllers are initialized, so their cost checks have a
        // value. The label is written later by UpdateRemainingPoints.
        _remainingPoints = DefaultPoints;
        
        if (spDeck != null)
        {
            for (int i = 0; i < squadModControllers.Length; i++)
            {
                var squadMod = squadModControllers[i];
                
                // Controllers and squads are matched to decks by array position. Both arrays must
                // be set before Init and must line up with the deck order.
                squadMod.Init(spDeck.BehaviorModCost, spDeck.GetDeck(i), i, currentEvent, ValidateCostForAggresive, ValidateCostForCooldown, UpdateRemainingPoints, UpdateCommanderAtIndex);
            }
            
            foreach (var squad in squads)
            {
                squad.onRefreshDeck = OnDeckRefresh;
            }
        }

        spBoostButton.gameObject.SetActive(currentEvent != null && currentEvent.SpUsageSwitch == Const.EventSpUsage.WITH_ITEMS);
        
        UpdateRemainingPoints();

        EnableModEditMode(false);
    }
    
    public void OnEditModeButton()
    {
        IsEditMmode = !IsEditMmode;
    }
    
    void EnableModEditMode(bool enable)
    {
        foreach (var squadModController in squadModControllers)
        {
            squadModController.EnableEditMode(enable);
        }
        editModeButtonText.text = enable == false ? BBLocalization.Get("ugs_deck_tactic_edit") : BBLocalization.Get("ugs_deck_tactic_save");
        editModeOverlay.SetActive(enable);
    }
    
    bool ValidateCostForAggresive()
    {
        return _remainingPoints >= spDeck.BehaviorModCost;
    }

    bool ValidateCostForCooldown(int changeDelta, int cooldownCost)
    {
        // Lowering a cooldown costs points: a delta of -1 at cost 5 needs at least 5 remaining.
        // Raising gives a negative requirement, which passes while remaining is at least that
        // value.
        return _remainingPoints >= -changeDelta * cooldownCost;
    }
    
    void UpdateRemainingPoints()
    {
        // Recomputes from scratch rather than adjusting, so a budget increase from a used item
        // shows up here too.
        RemainingPoints = DefaultPoints - (spDeck != null ? spDeck.GetSpConsumed() : 0);
        foreach (var squadMod in squadModControllers)
        {
            squadMod.UpdateCooldownModViews();
        }

        if (currentEvent != null)
        {
            var count = SuperNovaModelManager.Instance.Get<Gamer>().ItemBalance(currentEvent.SpItemId);
            spBoostText.text = string.Format("x{0}", count);
        }
    }

    void UpdateCommanderAtIndex(int deckIndex, int index)
    {
        if (deckIndex >= 0 && deckIndex < squads.Length)
        {
            var squad = squads[deckIndex];
            if (squad != null)
            {
                squad.RefreshCommanderAt(index);
            }
        }
    }

    void OnDeckRefresh(int deckIndex)
    {
        // An out-of-range index skips the mod refresh, but the point total is still recomputed.
        if (deckIndex >= 0 && deckIndex < squadModControllers.Length)
        {
            var squadMod = squadModControllers[deckIndex];
            squadMod.RefreshCooldownMods();
            squadMod.RefreshBehaviorMod();
        }

        UpdateRemainingPoints();
    }
    
    public void OnAddSpButton()
    {
        if (currentEvent == null)
        {
            Log.Error("NULL EVENT!!!! Can't get SP item id");
            return;
        }
        
        PopupModel popup;
        // Picks one popup: a notice at the hard cap, the item popup with its get-more option when
        // none are owned, and otherwise a confirmation that calls UseSpItem.
        if (currentEvent.SpHardCap > 0 && DefaultPoints >= currentEvent.SpHardCap)
        {
            var title = BBLocalization.Get("maxSpCap_title", "Max SP Reached");
            var message = BBLocalization.Get("maxSpCap_message",
                "You can't get more strategy points because you have reached the maximum.");
            popup = StandardPopupDataModel.Ok(title, message);
        }
        else if (SuperNovaModelManager.Instance.Get<Gamer>().ItemBalance(currentEvent.SpItemId) == 0)
        {
            popup = new ItemPopupModel(currentEvent.SpItemId, true /* showGetMoreItems */);
        }
        else
        {
            var title = BBLocalization.Get("useSpItem_confirm_title", "Are you sure?");
            var message = BBLocalization.Get("useSpItem_confirm_message", 
                "Use 1 SP boost to increase your maximum SP? (the increase lasts only for this brigade).");
            popup =
                StandardPopupDataModel.CancelOk(title, message, UseSpItem);

        }
        MVPStack.Instance.Push(new Popup(popup, popup.scene), StackBehaviour.None);
    }

    void UseSpItem()
    {
        BBRequest.Instance.Post<SupernovaResponseData<SyncResponse>>("/item/useSPItem", null, (response) =>
        {
            // Only a successful response adds to the tally and refreshes the totals; nothing
            // changes otherwise.
            if (response.Success)
            {
                analyticItemsUsed++;
                UpdateRemainingPoints();
            }
        });
    }

    public void ReportSpBoost()
    {
        // Sends nothing when no item was used here or there is no event.
        if (analyticItemsUsed > 0 && currentEvent != null)
        {
            Reporting.ReportSpBoostItemsUsed(currentEvent.SpItemId, analyticItemsUsed,
                DefaultPoints);
        }
    }
}
