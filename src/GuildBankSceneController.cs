/*
 * Runs the guild bank screen, which has a Buy tab and a Donate tab, by turning UI clicks into
 * calls on a GuildBankController and redrawing widgets from the events of the current
 * GuildBankModel. Each model change unhooks the old model's events, hooks the new one's, restarts
 * a coroutine that mirrors the gamer's gold, and sets up the controller. Events then drive the
 * screen: a state change resets the tab widgets, an item list change rebuilds the table, and a
 * selection change updates the totals. Once per second, Update redraws the purchase or donate
 * limit label, or a countdown when the limit is used up.
 */
using BridaFen.MVP;
using System;
using BridaFen.Common;

public class GuildBankSceneController : SceneController<GuildBankModel>
{
    private const string BuyButtonLabel = "Buy";
    private const string DonateButtonLabel = "Donate";

    /// <summary>
    /// Inspector-assigned roots and widgets; OnStateChanged shows and hides them so only the active
    /// tab's set is visible.
    /// </summary>
    [UnityEngine.SerializeField]
    private UnityEngine.GameObject _buy;
    [UnityEngine.SerializeField]
    private UnityEngine.GameObject _donate;
    [UnityEngine.SerializeField]
    private UnityEngine.GameObject _bankItemPrefab;
    [UnityEngine.SerializeField]
    private UnityEngine.UI.Text _buyDonateButtonText;
    [UnityEngine.SerializeField]
    private UnityEngine.UI.Text _selectedCountText;
    [UnityEngine.SerializeField]
    private UnityEngine.UI.Text _saleAmountText;
    [UnityEngine.SerializeField]
    private UnityEngine.UI.Text _gamerGoldText;
    [UnityEngine.SerializeField]
    private UnityEngine.UI.Text _purchaseLimitText;
    [UnityEngine.SerializeField]
    private UnityEngine.UI.Text _amberDonateLimit;
    [UnityEngine.SerializeField]
    private UnityEngine.UI.Image _amberAmountImage;
    [UnityEngine.SerializeField]
    private UnityEngine.UI.Image _goldAmountImage;
    [UnityEngine.SerializeField]
    private UITableView _tableview;
    [UnityEngine.SerializeField]
    private DropDownButton _filterButton;
    [UnityEngine.SerializeField]
    private DropDownButton _sortButton;
    [UnityEngine.SerializeField]
    private BBButton _buyDonateButton;

    private GuildBankController _controller;
    /// <summary>
    /// Set by the first model change; until then Update does nothing, because model and controller
    /// are not ready.
    /// </summary>
    private bool startUpdate;
    /// <summary>
    /// Seconds left before the next limit-label redraw. It counts down in Update and is reset to 1
    /// after each redraw.
    /// </summary>
    private float timeElapsed;
    /// <summary>
    /// Set once a recharge time has passed and a guild refresh was requested, so later ticks do not
    /// send the request again.
    /// </summary>
    private bool requestedGuildRefresh;
    /// <summary>
    /// False until RegisterHandlers first runs, so UnRegisterHandlers can skip a model that was
    /// never subscribed.
    /// </summary>
    private bool _handlersReady;
    private GuildBankModel _registeredModel;
    /// <summary>
    /// The running gold-watch coroutine, kept so it can be stopped before a new one starts.
    /// </summary>
    private UnityEngine.Coroutine _gamerGoldRoutine;

    public void BuyTabClick()
    {
        _controller.SwitchTabs(true);
    }

    public void DonateTabClick()
    {
        _controller.SwitchTabs(false);
    }

    public void BuyDonateClick()
    {
        _controller.BuyDonate();
    }

    public void CancelClick()
    {
        _controller.Cancel();
    }

    public void GoldClick()
    {
        // Opens the currency popup on its Gold tab; HandleNotEnoughGold opens the same popup.
        CurrencyPopupManager.Show(null, null, CurrencyPopupModel.TabCategory.Gold, 0);
    }

    protected override void SceneController_OnModelChanged()
    {
        // Unsubscribes the previous model first so its events stop reaching this screen; on the
        // first call, _handlersReady is false and this does nothing.
        UnRegisterHandlers(_registeredModel);
        RegisterHandlers(model);
        _registeredModel = model;
        _gamerGoldText.text = SuperNovaModelManager.Instance.Get<Gamer>().Gold.ToString();
        // Reuses a GuildBankController already on this GameObject, or adds one, so repeated model
        // changes do not pile up controllers.
        _controller = gameObject.GetComponent<GuildBankController>();
        if (_controller == null)
        {
            _controller = gameObject.AddComponent<GuildBankController>();
        }
        _controller.Init(model);
        startUpdate = true;
        // Runs one tick at once instead of waiting for the next frame. With timeElapsed still at
        // 0, any positive deltaTime pushes it below zero and redraws the limit label.
        Update();
    }

    private void RegisterHandlers(GuildBankModel guildBankModel)
    {
        guildBankModel.OnStateChanged += HandleOnStateChanged;
        guildBankModel.OnItemListChanged += HandleOnItemListChanged;
        guildBankModel.OnApplicationError += HandleOnApplicationError;
        guildBankModel.OnSelectedChanged += HandleOnSelectedChanged;
        guildBankModel.OnNotEnoughGold += HandleNotEnoughGold;
        guildBankModel.OnConfirmAction += HandleConfirmAction;
        _handlersReady = true;

        // Since the Gamer model will be changed by API requests, it should also be registerd
        if (_gamerGoldRoutine != null)
        {
            StopCoroutine(_gamerGoldRoutine);
        }

        _gamerGoldRoutine = StartCoroutine(((BB2SupernovaModelHandler)SuperNovaModelManager.Instance).OnChange<Gamer>(0.0f, gamer =>
        {
            _gamerGoldText.text = gamer.Gold.ToString();
        }));
    }

    private void UnRegisterHandlers(GuildBankModel guildBankModel)
    {
        if (!_handlersReady)
        {
            return;
        }

        guildBankModel.OnStateChanged -= HandleOnStateChanged;
        guildBankModel.OnItemListChanged -= HandleOnItemListChanged;
        guildBankModel.OnApplicationError -= HandleOnApplicationError;
        guildBankModel.OnSelectedChanged -= HandleOnSelectedChanged;
        guildBankModel.OnNotEnoughGold -= HandleNotEnoughGold;
        guildBankModel.OnConfirmAction -= HandleConfirmAction;
    }

    private void HandleConfirmAction(string title, string content, Action onConfirm)
    {
        var listener = StandardPopupDataModel.CancelOk(title, content, onConfirm, null);
        MVPStack.Instance.Push(new BridaFen.MVP.Popup(listener, listener.scene), StackBehaviour.None);
    }

    private void HandleNotEnoughGold()
    {
        CurrencyPopupManager.Show(null, null, CurrencyPopupModel.TabCategory.Gold, 0);
    }

    private void HandleOnSelectedChanged(GuildBankModel.BankState state, int count, int totalSaleAmount, int purchaseLimit, int recoverAt)
    {
        // Shows selected/maximum, where the maximum is read from master data under
        // "max_multi_dismiss"; int.Parse throws if that value is not an integer.
        _selectedCountText.text = string.Format("{0}/{1}", count, int.Parse(ThriftMasterData.KeyValue.GetValue("max_multi_dismiss")));
        // On Donate, the shown amount is capped by the remaining donate limit: a total of 120 with
        // a limit of 50 shows 50. On Buy, the full total is shown.
        _saleAmountText.text = (state == GuildBankModel.BankState.Donate ? Math.Min(totalSaleAmount, model.GamerGuild.DonateLimit) : totalSaleAmount).ToString();
        // The button needs at least one selected item and, on Buy, a purchase limit above zero.
        // For example, Buy with count 2 and purchaseLimit 0 stays disabled.
        _buyDonateButton.interactable = count > 0 && !(state == GuildBankModel.BankState.Buy && purchaseLimit == 0);
    }

    private void HandleOnApplicationError(int errorCode, string reason)
    {
        var errorDataModel = StandardPopupDataModel.Ok(
            title: BBLocalization.Get("error_guild_error_title"),
            message: ErrorCodeToString(errorCode),
            okAction: () =>
            {
                // These four errors leave the bank usable, so OK reloads it through the
                // controller. Any other code replaces the whole navigation stack with the home
                // scene.
                switch (errorCode)
                {
                    case GuildBankModel.ErrorCode.ItemNotTradable:
                    case GuildBankModel.ErrorCode.InvalidResourceIds:
                    case GuildBankModel.ErrorCode.GuildBankBuyLimit:
                    case GuildBankModel.ErrorCode.GuildBankNotEnough:
                        _controller.Refresh();
                        break;
                    default:
                        MVPStack.Instance.Push(new BridaFen.MVP.Scene(SceneName.HomeScene), StackBehaviour.ReplaceAll);
                        break;
                }
            });
        MVPStack.Instance.Push(new BridaFen.MVP.Popup(errorDataModel, errorDataModel.scene), StackBehaviour.None);
    }

    private void HandleOnItemListChanged(GuildBankModel.BankState state, System.Collections.Generic.List<GuildBankItem> items, string filter, string sort, int purchaseLimit, int recoverAt, Func<UITableView, UnityEngine.GameObject, Action<GuildBankItemCell, bool>, IUITableViewDataSource> getDataSource)
    {
        _filterButton.SetActive(filter);
        _sortButton.SetActive(sort);
        // The model supplies the data-source factory; the scene adds its table, the cell prefab
        // and HandleCellClick so cell taps come back here.
        _tableview.DataSource = getDataSource(_tableview, _bankItemPrefab, HandleCellClick);
    }

    private void HandleOnStateChanged(GuildBankModel.BankState state, System.Collections.Generic.List<string> filterNames, string currentFilter, System.Collections.Generic.List<string> sortNames, string currentSort)
    {
        // Each widget is shown for exactly one tab: the count, amber image and donate-limit label
        // for Donate, and the gold image and purchase-limit label for Buy.
        _buy.SetActive(state == GuildBankModel.BankState.Buy);
        _donate.SetActive(state == GuildBankModel.BankState.Donate);
        _selectedCountText.gameObject.SetActive(state == GuildBankModel.BankState.Donate);
        _buyDonateButtonText.text = state == GuildBankModel.BankState.Buy ? BuyButtonLabel : DonateButtonLabel;
        _amberAmountImage.gameObject.SetActive(state == GuildBankModel.BankState.Donate);
        _goldAmountImage.gameObject.SetActive(state == GuildBankModel.BankState.Buy);
        _amberDonateLimit.gameObject.SetActive(state == GuildBankModel.BankState.Donate);
        _purchaseLimitText.gameObject.SetActive(state == GuildBankModel.BankState.Buy);
        // Switching tabs starts with nothing selected: the amount shows 0, the count shows 0/max,
        // and the button stays off until HandleOnSelectedChanged reports a selection.
        _saleAmountText.text = "0";
        _selectedCountText.text = string.Format("{0}/{1}", 0, int.Parse(ThriftMasterData.KeyValue.GetValue("max_multi_dismiss")));
        _buyDonateButton.interactable = false;
        // Rebuilds both dropdowns from the model's lists for the new state, with their current
        // entries selected.
        _filterButton.Init(filterNames, currentFilter, HandleFilter);
        _sortButton.Init(sortNames, currentSort, HandleSort);
    }

    private void HandleFilter(int index, string filterName)
    {
        _controller.Filter(filterName);
    }

    private void HandleSort(int index, string sortName)
    {
        _controller.Sort(sortName);
    }

    private void HandleCellClick(GuildBankItemCell cell, bool isSelected)
    {
        // A selected cell opens the quantity popup only when all three hold: more than one unit is
        // available, the type is Manufacture and ProductId is 5. Any other selection takes exactly
        // one unit.
        if (isSelected && cell.Item.QuantityAvailable > 1 && cell.Item.ProductType == GuildBankItem.Type.Manufacture && cell.Item.ProductId == 5)
        {
            Popup(cell);
        }
        else if (isSelected)
        {
            _controller.SelectCell(cell, 1);
        }
        else
        {
            _controller.DeselectCell(cell);
        }
    }

    /// <summary>
    /// Opens a popup to choose a quantity for the cell. Confirming selects that many units;
    /// cancelling deselects the cell, so it is not left marked with no count.
    /// </summary>
    private void Popup(GuildBankItemCell cell)
    {
        Action<GuildBankPopupModel> onDone = (m) =>
        {
            _controller.SelectCell(cell, m.SelectedCount);
        };
        Action<GuildBankPopupModel> onCancel = (m) =>
        {
            _controller.DeselectCell(cell);
        };
        // The popup's upper bound is the gamer guild's remaining purchase limit on Buy, and the
        // item's available quantity on Donate.
        var purchaseLimit = model.GamerGuild.PurchaseLimit;
        if (model.State == GuildBankModel.BankState.Donate)
        {
            purchaseLimit = cell.Item.QuantityAvailable;
        }

        var guildBankDataModel = new GuildBankPopupModel(
            onSelect: onDone,
            onCancel: onCancel,
            state: cell.State,
            remainingPurchaseCount: purchaseLimit,
            item: cell.Item);
        MVPStack.Instance.Push(new BridaFen.MVP.Popup(guildBankDataModel, guildBankDataModel.scene), StackBehaviour.None);
    }

    /// <summary>
    /// Unity's per-frame callback, also called directly by SceneController_OnModelChanged. The
    /// timer makes the label work run about once per second, not every frame.
    /// </summary>
    private void Update()
    {
        if (startUpdate)
        {
            timeElapsed -= UnityEngine.Time.deltaTime;
            if (timeElapsed < 0)
            {
                // Only the active tab's limit label is redrawn; any other state just restarts the
                // timer.
                switch (model.State)
                {
                    case GuildBankModel.BankState.Buy:
                        UpdatePurchaseLimit();
                        break;
                    case GuildBankModel.BankState.Donate:
                        UpdateAmberLimit();
                        break;
                    default:
                        break;
                }

                timeElapsed = 1f;
            }
        }
    }

    /// <summary>
    /// Shows the remaining donate limit while it is above zero. At zero, it shows the time until
    /// AmberFullyRechargeAt and asks for guild data once that time has passed.
    /// </summary>
    private void UpdateAmberLimit()
    {
        if (model.GamerGuild.DonateLimit > 0)
        {
            _amberDonateLimit.text = string.Format(BBLocalization.Get("ui_guild_bank_donate_limit"), model.GamerGuild.DonateLimit);
        }
        else
        {
            // The recharge timestamp is cast to double and turned into the span left from now;
            // once the time has passed, TotalSeconds is zero or negative.
            var remaining = TimeHelper.GetTimeSpanUntil((double)model.BankStats.AmberFullyRechargeAt);
            if (remaining.TotalSeconds <= 0 && !requestedGuildRefresh)
            {
                // Ask server for valid set of resources since time has elapsed
                requestedGuildRefresh = true;
                model.RefreshGuildData();
            }

            _amberDonateLimit.text = string.Format(BBLocalization.Get("ui_guild_bank_donate_limit_time_left"), TimeHelper.TimeSpanToString(remaining));
        }
    }

    /// <summary>
    /// Works like UpdateAmberLimit, but with the purchase limit, PurchaseFullyRechargeAt and the
    /// Buy tab's label.
    /// </summary>
    private void UpdatePurchaseLimit()
    {
        if (model.GamerGuild.PurchaseLimit > 0)
        {
            _purchaseLimitText.text = string.Format(BBLocalization.Get("ui_guild_bank_purchase_limit"), model.GamerGuild.PurchaseLimit);
        }
        else
        {
            var remaining = TimeHelper.GetTimeSpanUntil((double)model.BankStats.PurchaseFullyRechargeAt);
            if (remaining.TotalSeconds <= 0 && !requestedGuildRefresh)
            {
                // Ask server for valid set of resources since time has elapsed
                requestedGuildRefresh = true;
                model.RefreshGuildData();
            }

            _purchaseLimitText.text = string.Format(BBLocalization.Get("ui_guild_bank_purchase_limit_time_left"), TimeHelper.TimeSpanToString(remaining));
        }
    }

    /// <summary>
    /// Maps known bank error codes to localized messages. Any unmapped code gets the generic bank
    /// error text.
    /// </summary>
    private string ErrorCodeToString(int errorCode)
    {
        switch (errorCode)
        {
            case GuildBankModel.ErrorCode.ItemNotTradable:
                return BBLocalization.Get("error_guild_bank_not_tradable");
            case GuildBankModel.ErrorCode.GuildBankNotEnough:
                return BBLocalization.Get("error_guild_bank_not_enough");
            case GuildBankModel.ErrorCode.InvalidResourceIds:
                return BBLocalization.Get("error_guild_bank_invalid");
            case GuildBankModel.ErrorCode.GuildBankBuyLimit:
                return BBLocalization.Get("error_guild_bank_purchase_limit");
            case GuildBankModel.ErrorCode.GamerHasNoGuild:
                return BBLocalization.Get("error_gamer_has_no_guild");
            default:
                return BBLocalization.Get("error_guild_bank_default");
        }
    }

    void OnDestroy()
    {
        // Unsubscribes from the current model so its events do not call into a destroyed
        // component.
        UnRegisterHandlers(model);
    }
}
