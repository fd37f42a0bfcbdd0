/*
 * Drives an expand button and reminder popups for one of three inventories: roster, gear or soul.
 * Setting Type or RemindInventoryFull recomputes whether the button is clickable. That needs both
 * the remind flag and a gamer cap still below the highest cap allowed by key-value config.
 * Changing Type also runs the reminder check: for a full inventory that can still grow, a static
 * per-type countdown decides whether the "full" popup appears. The button and both popups lead to
 * the same confirm step, which either posts the purchase, deducts the cached balance and raises
 * OnExpanded, or opens the currency bank when the balance is too low.
 */
using BridaFen.Common;
using BridaFen.Supernova.Client;
using BridaFen.MVP;
using System;
using ThriftMasterData;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Show & handle popups for inventory expansion
/// </summary>
public class InventoryExpansionController : MonoBehaviour
{
    /// <summary>
    /// None is the default value of the field below, so the button stays disabled until Type is
    /// set. For None, every per-type helper falls through to its default result.
    /// </summary>
    public enum ExpansionType
    {
        None,
        Gear,
        Soul,
        Roster
    }

    /// <summary>
    /// GetMaxAmount adds each base limit to its extra-slot limit to get the highest cap an
    /// expansion can reach.
    /// </summary>
    const string MaxCharsKey = "max_chars";
    const string MaxGearKey = "max_gear";
    const string MaxSoulsKey = "max_souls";
    const string MaxExtraCharsKey = "max_chars_extra_slots";
    const string MaxExtraGearKey = "max_gear_extra_slots";
    const string MaxExtraSoulsKey = "max_souls_extra_slots";

    [SerializeField]
    BBButton _expandButton;

    ExpansionType _expansionType;
    bool _remindInventoryFull;

    /// <summary>
    /// Counter when we should remind that inventory is full.
    /// CharReminder, GearReminder, SoulReminder variables each decrement -1 
    /// everytime the matching inventory is checked and found full.
    /// When the counter reaches 1, that's when we should remind the user.
    /// We then restart the counter at the reminder frequency.
    /// </summary>
    static int CharReminder = 1;
    /// <summary>
    /// Being static, these countdowns are shared by every controller instance and survive enable
    /// and disable cycles. The starting value of 1 means the first full check for a type reminds at
    /// once.
    /// </summary>
    static int GearReminder = 1;
    static int SoulReminder = 1;

    /// <summary>
    /// Static event, raised only after a successful purchase response, once the cached balance has
    /// been reduced.
    /// </summary>
    public static event Action OnExpanded;

    /// <summary>
    /// Parsed from config on every read, so a changed value is picked up the next time a countdown
    /// is reset.
    /// </summary>
    int ReminderFreq
    {
        get { return int.Parse(KeyValue.GetValue("inv_expansion_freq", null)); }
    }

    public ExpansionType Type
    {
        get
        {
            return _expansionType;
        }

        set
        {
            // Assigning the current type again returns here, so a repeated selection neither
            // refreshes the button nor advances the reminder countdown.
            if (_expansionType == value)
            {
                return;
            }

            _expansionType = value;
            SetExpandButtonState(RemindInventoryFull);
            // Only a change of type advances the countdown; setting RemindInventoryFull alone
            // refreshes the button but never shows a reminder.
            CheckReminder();
        }
    }

    public bool RemindInventoryFull
    {
        get
        {
            return _remindInventoryFull;
        }

        set
        {
            _remindInventoryFull = value;
            SetExpandButtonState(_remindInventoryFull);
        }
    }

    void OnEnable()
    {
        // OnDisable forces the button off, so the state is reapplied here. The listener added here
        // is removed in OnDisable, which keeps enable cycles from stacking handlers.
        SetExpandButtonState(RemindInventoryFull);
        _expandButton.onClick.AddListener(OnClick);
    }

    void OnDisable()
    {
        SetExpandButtonState(false);
        _expandButton.onClick.RemoveListener(OnClick);
    }

    /// <summary>
    /// The caller's flag is combined with the cap check. For example, a current cap of 200 against
    /// a configured 150 + 100 = 250 leaves the button clickable when state is true.
    /// </summary>
    public void SetExpandButtonState(bool state)
    {
        _expandButton.interactable = state && !IsMaxed(_expansionType);
    }

    /// <summary>
    /// Acts only when reminders are on, the inventory is full and expansion is still possible. The
    /// countdown advances on every such check, whether or not the popup was shown, which spaces
    /// reminders ReminderFreq checks apart.
    /// </summary>
    void CheckReminder()
    {
        if (RemindInventoryFull && IsFull(_expansionType) && !IsMaxed(_expansionType))
        {
            if (CanRemind(_expansionType))
            {
                ShowFull(_expansionType);
            }

            DecrementReminder(_expansionType);
        }
    }

    void OnClick()
    {
        // The cap is checked again at click time, because the button's state was computed earlier.
        if (IsMaxed(Type))
        {
            return;
        }
        ShowConfirm(Type);
    }

    /// <summary>
    /// Both popups share this path. The OK callback checks affordability when the player confirms,
    /// so a balance change while the popup is open is taken into account; cancel does nothing.
    /// </summary>
    void ShowConfirm(ExpansionType type, string title, string content)
    {
        var model = StandardPopupDataModel.CancelOk(title, content,
            () =>
            {
                if (CanAffordExpansion(type))
                {
                    SendRequest(type);
                }
                else
                {
                    ShowBank();
                }
            }, null);

        Singleton<MVPStack>.Instance.Push(new Popup(model, model.scene), StackBehaviour.RunImmediate, null);
    }

    void ShowConfirm(ExpansionType type)
    {
        var maxCurrentAmount = GetGamerMaxAmount(type);
        var purchase = GetPurchase(type);
        var title = string.Format(BBLocalization.Get("popup_title_confirm_expansion"));
        // The arguments are the cost, the type name, the current cap, and the cap after buying
        // purchase.Quantity more slots, e.g. 200 and 210 for a quantity of 10.
        var content = string.Format(BBLocalization.Get("popup_content_confirm_expansion"), purchase.AscCost, type, maxCurrentAmount, maxCurrentAmount + purchase.Quantity);
        ShowConfirm(type, title, content);
    }

    void ShowFull(ExpansionType type)
    {
        var maxCurrentAmount = GetGamerMaxAmount(type);
        var purchase = GetPurchase(type);
        // Unlike the confirm popup, the "full" title is formatted with the inventory type.
        var title = string.Format(BBLocalization.Get("popup_title_full_expansion"), type);
        var content = string.Format(BBLocalization.Get("popup_content_full_expansion"), purchase.AscCost, type, maxCurrentAmount, maxCurrentAmount + purchase.Quantity);
        ShowConfirm(type, title, content);
    }

    void ShowBank()
    {
        CurrencyPopupManager.Show(null, null, CurrencyPopupModel.TabCategory.Sigil);
    }

    bool CanAffordExpansion(ExpansionType type)
    {
        // Compares the locally cached ASC balance against the purchase's cost.
        var data = SuperNovaModelManager.Instance.Get<ASCBalance>();
        var purchase = GetPurchase(type);

        return data.Balance >= purchase.AscCost;
    }

    void SendRequest(ExpansionType type)
    {
        // Posts with an empty body. A failed response changes nothing: no deduction, no button
        // refresh and no event.
        Singleton<BBRequest>.Instance.Post(GetEndpoint(type), string.Empty, (SupernovaResponseData<SyncResponse> response) =>
        {
            if (response.Success)
            {
                var purchase = GetPurchase(type);
                var data = SuperNovaModelManager.Instance.Get<ASCBalance>();
                // The cost is deducted locally and the model written back, so later Get calls see
                // the reduced balance.
                data.Balance -= purchase.AscCost;
                SuperNovaModelManager.Instance.Set<ASCBalance>(data);
                SetExpandButtonState(RemindInventoryFull);
                if (OnExpanded != null)
                {
                    OnExpanded();
                }
            }
        });
    }

    string GetEndpoint(ExpansionType type)
    {
        switch (type)
        {
            case ExpansionType.Roster:
                return "/purchase/charSlots";
            case ExpansionType.Gear:
                return "/purchase/gearSlots";
            case ExpansionType.Soul:
                return "/purchase/soulSlots";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Each expandable type reads its own fixed entry from the master-data purchase table; None
    /// yields null.
    /// </summary>
    Purchase GetPurchase(ExpansionType type)
    {
        var data = SuperNovaModelManager.Instance.Get<MasterData>();
        var purchase = data.Purchase;

        switch (type)
        {
            case ExpansionType.Roster:
                return purchase[100];
            case ExpansionType.Gear:
                return purchase[102];
            case ExpansionType.Soul:
                return purchase[101];
            default:
                return null;
        }
    }

    /// <summary>
    /// A reminder is due once the type's countdown is at 1 or below; None never reminds.
    /// </summary>
    bool CanRemind(ExpansionType type)
    {
        switch (type)
        {
            case ExpansionType.Roster:
                return CharReminder <= 1;
            case ExpansionType.Gear:
                return GearReminder <= 1;
            case ExpansionType.Soul:
                return SoulReminder <= 1;
        }

        return false;
    }

    /// <summary>
    /// Counts the type's countdown down and reloads it from ReminderFreq once it drops below 1.
    /// With a frequency of 3, a first check at 1 reminds and resets to 3, then 3 goes to 2 and 2
    /// goes to 1, and the fourth check reminds again. Returns the new value, or -1 for None;
    /// CheckReminder ignores it.
    /// </summary>
    int DecrementReminder(ExpansionType type)
    {
        switch (type)
        {
            case ExpansionType.Roster:
                CharReminder--;
                if (CharReminder < 1)
                {
                    CharReminder = ReminderFreq;
                }
                return CharReminder;
            case ExpansionType.Gear:
                GearReminder--;
                if (GearReminder < 1)
                {
                    GearReminder = ReminderFreq;
                }
                return GearReminder;
            case ExpansionType.Soul:
                SoulReminder--;
                if (SoulReminder < 1)
                {
                    SoulReminder = ReminderFreq;
                }
                return SoulReminder;
        }

        return -1;
    }

    /// <summary>
    /// The current cap including purchased extra slots, read from the Gamer model; -1 for None.
    /// </summary>
    int GetGamerMaxAmount(ExpansionType type)
    {
        var gamer = SuperNovaModelManager.Instance.Get<Gamer>();

        switch (type)
        {
            case ExpansionType.Roster:
                return gamer.MaxCharsWithExtraSlots;
            case ExpansionType.Gear:
                return gamer.MaxGearWithExtraSlots;
            case ExpansionType.Soul:
                return gamer.MaxSoulWithExtraSlots;
        }

        return -1;
    }

    /// <summary>
    /// The highest reachable cap is the configured base limit plus the configured extra-slot limit,
    /// e.g. 150 + 100 = 250.
    /// </summary>
    int GetMaxAmount(ExpansionType type)
    {
        switch (type)
        {
            case ExpansionType.Roster:
                return int.Parse(KeyValue.GetValue(MaxCharsKey)) + int.Parse(KeyValue.GetValue(MaxExtraCharsKey));
            case ExpansionType.Gear:
                return int.Parse(KeyValue.GetValue(MaxGearKey)) + int.Parse(KeyValue.GetValue(MaxExtraGearKey));
            case ExpansionType.Soul:
                return int.Parse(KeyValue.GetValue(MaxSoulsKey)) + int.Parse(KeyValue.GetValue(MaxExtraSoulsKey));
        }

        return -1;
    }

    /// <summary>
    /// Fullness is decided by the Gamer model's own checks for each inventory.
    /// </summary>
    bool IsFull(ExpansionType type)
    {
        var gamer = SuperNovaModelManager.Instance.Get<Gamer>();

        switch (type)
        {
            case ExpansionType.Roster:
                return gamer.HasMaxCharacters();
            case ExpansionType.Gear:
                return gamer.HasMaxGears();
            case ExpansionType.Soul:
                return gamer.HasMaxSouls();
        }

        return false;
    }

    bool IsMaxed(ExpansionType type)
    {
        // None is always treated as maxed, which avoids comparing the -1 sentinels that both
        // helpers return for it.
        return type == ExpansionType.None || GetGamerMaxAmount(type) >= GetMaxAmount(type);
    }

    /// <summary>
    /// Only shows or hides the button object and leaves its interactable state alone; does nothing
    /// when no button is assigned.
    /// </summary>
    public void ShowExpandButton(bool shouldShow)
    {
        if (_expandButton != null)
        {
            _expandButton.gameObject.SetActive(shouldShow);
        }
    }
}
