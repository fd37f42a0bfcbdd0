/*
 * Runs the equipment conversion screen. The player drags items from the list into material slots,
 * the list, slots and tabs are kept in step with the model, and one or several conversion attempts
 * are played out with their animations. Drag callbacks write into EquipmentConvertSceneModel
 * through SwapMaterialAtIndex, the model raises onMaterialChanged, and OnMaterialChanged forwards
 * the new state to the result panel. OnConvertClick sets convertTries and shows the blocking
 * overlay. NextConvert then starts the animation and the server request together, and
 * HandleConvertResult waits for both before showing the result. After a failure, the next attempt
 * follows a one-second pause while tries remain, whereas a success waits for OnOkClick.
 */
using System;
using System.Collections;
using BridaFen.MVP;
using UnityEngine;
using UnityEngine.UI;

public class EquipmentConvertSceneController : EquipmentSelectionSceneController
{
    [SerializeField]
    private EquipmentConvertResultController _resultController;

    [SerializeField]
    private EquipmentRemoveDropArea _removeArea;

    [SerializeField]
    private EquipmentConvertMaterialSlot[] _materialSlots;

    [SerializeField]
    private Text _goldBalance;

    [SerializeField]
    private GameObject overlay;

    /// <summary>
    /// Set by drops into slots; the list is rebuilt only when a drag is released, not in the middle
    /// of it.
    /// </summary>
    private bool _needToRefreshList = false;

    private EquipmentConvertSceneModel _convertSceneModel;

    /// <summary>
    /// Seconds since the gold label was last redrawn; Update refreshes it about once per second.
    /// </summary>
    private float _timeElapsed = 0f;

    /// <summary>
    /// Set when the convert animation coroutine ends. HandleConvertResult waits on it, so a fast
    /// server reply is not shown before the animation has finished.
    /// </summary>
    private bool _converAnimationFinished = false;

    /// <summary>
    /// Attempts left in the current batch. NextConvert decrements it before each attempt, so a
    /// value above zero during an attempt means more attempts follow.
    /// </summary>
    private int convertTries = 0;

    protected override string SortModeKey
    {
        get
        {
            return model.EquipmentProductType == Const.EquipmentViewProductType.Gear ? "GearConvertSortMode" : "SoulConvertSortMode";
        }
    }

    protected override string FilterModeKey
    {
        get
        {
            return model.EquipmentProductType == Const.EquipmentViewProductType.Gear ? "GearConvertFilterMode" : "SoulConvertFilterMode";
        }
    }

    protected override void Init()
    {
        base.Init();

        _convertSceneModel = model as EquipmentConvertSceneModel;

        if (_convertSceneModel != null)
        {
            // Removing the handler before adding it keeps a repeated Init from subscribing twice.
            _convertSceneModel.onMaterialChanged -= OnMaterialChanged;
            _convertSceneModel.onMaterialChanged += OnMaterialChanged;

            for (int i = 0; i < _materialSlots.Length; i++)
            {
                UpdateMaterialSlotUI(i, _convertSceneModel.GetMaterialAtIndex(i));
            }
        }

        _removeArea.SetModel(new EquipmentDragDropModel(null));
        _goldBalance.text = _convertSceneModel.GoldBalance.ToString();
    }

    /// <summary>
    /// Empties the slots before the base tab switch. ResetMaterials raises no onMaterialChanged
    /// event, so the result panel is not notified here.
    /// </summary>
    protected override void OnGearTab()
    {
        _convertSceneModel.ResetMaterials();
        base.OnGearTab();
    }

    protected override void OnSoulTab()
    {
        _convertSceneModel.ResetMaterials();
        base.OnSoulTab();
    }

    protected override void OnItemClicked(EquipmentStats stats)
    {
        if (stats != null)
        {
            SoundManager.Instance.PlaySoundEffect(SoundManager.SoundEffect.OK);
            EquipmentPopupModel popupModel = EquipmentPopupModel.EquipmentShowcaseModel(stats, () => { });
            MVPStack.Instance.Push(new Popup(popupModel, popupModel.scene));
        }
    }

    /// <summary>
    /// Tabs stay locked while at least one slot is filled. Passing convertTries &gt; 0 tells the
    /// result panel that a batch is still running, which keeps its convert buttons disabled.
    /// </summary>
    private void OnMaterialChanged()
    {
        bool materialAssigned = _convertSceneModel.GetMaterialCount() > 0;
        tabController.LockTabs(materialAssigned);
        _resultController.OnMaterialChanged(_convertSceneModel, convertTries > 0);
    }

    private void OnMaterialPickup()
    {
        _removeArea.gameObject.SetActive(true);
    }

    private void OnMaterialRelease()
    {
        _removeArea.gameObject.SetActive(false);
        RefreshListIfNeeded();
    }

    /// <summary>
    /// Writes the item into the model and marks the list stale; the list itself refreshes when the
    /// drag is released.
    /// </summary>
    private void OnMaterialDropped(int materialIndex, EquipmentStats newMaterial)
    {
        SwapMaterialAtIndex(materialIndex, newMaterial);
        _needToRefreshList = true;
    }

    private void OnSelectedEquipmentRelease()
    {
        RefreshListIfNeeded();
    }

    private void OnMaterialSlotReceivedDrop(int index, EquipmentStats newMaterial)
    {
        SwapMaterialAtIndex(index, newMaterial);
        _needToRefreshList = true;
    }

    /// <summary>
    /// Indexes outside the scene's slot array are ignored. Each slot is re-initialized with all its
    /// drag callbacks and its own index.
    /// </summary>
    private void UpdateMaterialSlotUI(int index, EquipmentStats equipment)
    {
        if (index >= 0 && index < _materialSlots.Length)
        {
            var slot = _materialSlots[index];
            slot.Initialize(equipment, CurrentSortMode, CurrentFilterMode, OnItemClicked, OnMaterialPickup, OnMaterialRelease, index, OnMaterialSlotReceivedDrop, OnMaterialDropped);
        }
    }

    /// <summary>
    /// Rebuilds the filtered and sorted list only when flagged, and clears the flag whether or not
    /// a rebuild happened.
    /// </summary>
    private void RefreshListIfNeeded()
    {
        if (_needToRefreshList)
        {
            CurrentEquipmentList = _convertSceneModel.GetFilteredList(CurrentFilterMode);
            _convertSceneModel.SortList(ref CurrentEquipmentList, CurrentSortMode);
            tableView.ReloadData();
        }
        _needToRefreshList = false;
    }

    /// <summary>
    /// The slot UI is redrawn even when there is no convert model.
    /// </summary>
    private void SwapMaterialAtIndex(int index, EquipmentStats material)
    {
        if (_convertSceneModel != null)
        {
            _convertSceneModel.SetMaterialAtIndex(index, material);
        }
        UpdateMaterialSlotUI(index, material);
    }

    private void ShowMaterialSlots(bool show)
    {
        for (int i = 0; i < _materialSlots.Length; ++i)
        {
            _materialSlots[i].gameObject.SetActive(show);
        }
    }

    /// <summary>
    /// Items already sitting in a slot are marked as assigned, and SetAssigned also turns off
    /// dragging for them, so the same item cannot be dragged into a second slot.
    /// </summary>
    public override void InitializeCell(int row, int index, Transform cell)
    {
        EquipmentConvertSelectionSlot slot = cell.GetComponent<EquipmentConvertSelectionSlot>();
        if (slot != null)
        {
            EquipmentStats stats = CurrentEquipmentList[index];
            slot.Initialize(stats, CurrentSortMode, CurrentFilterMode, OnSelectedEquipmentRelease, OnItemClicked);
            slot.SetAssigned(_convertSceneModel.GetMaterialIndex(stats) >= 0);
            equipments[cell.GetInstanceID()] = slot;
            slot.ShowStats(showStats);
        }
    }

    private void OnDestroy()
    {
        _convertSceneModel.onMaterialChanged -= OnMaterialChanged;
    }

    private void Update()
    {
        _timeElapsed += Time.deltaTime;

        if (_timeElapsed >= 1)
        {
            _goldBalance.text = _convertSceneModel.GoldBalance.ToString();
            _timeElapsed = 0;
        }
    }

    public void ShowGoldPurchasePopup()
    {
        CurrencyPopupManager.Show(null, null, CurrencyPopupModel.TabCategory.Gold, 0);
    }

    /// <summary>
    /// Back does nothing while the conversion overlay is shown. With a popup pushed on the stack,
    /// back closes the popup first.
    /// </summary>
    public override void OnBackButton()
    {
        if (overlay.activeInHierarchy)
        {
            return;
        }
        if (MVPStack.Instance.Depth > 1)
        {
            MVPStack.Instance.Pop();
        } else
        {
            base.OnBackButton();
        }
    }

    public void OnConvertClick()
    {
        OnConvertClick(1);
    }

    public void OnMultiConvertClick()
    {
        OnConvertClick(Const.MaxMultiConverts);
    }

    /// <summary>
    /// Gold is checked only before the first attempt; AfterShowConvertResult checks it again after
    /// each failure.
    /// </summary>
    private void OnConvertClick(int tries)
    {
        if (_convertSceneModel.HasEnoughGold)
        {
            overlay.SetActive(true);
            convertTries = tries;
            NextConvert();
        } else
        {
            ShowGoldPurchasePopup();
        }
    }

    /// <summary>
    /// Decrementing first means a single try goes from 1 to 0, so the panel treats that attempt as
    /// the last. The animation and the request run concurrently.
    /// </summary>
    private void NextConvert()
    {
        convertTries--;
        StartCoroutine(PlayConvertAnimation());
        _convertSceneModel.Convert(resultEquipment => StartCoroutine(HandleConvertResult(resultEquipment)));
    }

    public void OnOkClick()
    {
        HandleConvertSuccess();
        _resultController.ResetUI();
    }

    /// <summary>
    /// Zeroing the count lets the current attempt finish; the batch then ends instead of
    /// continuing.
    /// </summary>
    public void OnStopClick()
    {
        convertTries = 0;
        _resultController.StopConvertAnimation();
    }

    private IEnumerator PlayConvertAnimation()
    {
        _converAnimationFinished = false;
        yield return StartCoroutine(_resultController.PlayConvertAnimation(convertTries > 0));
        _converAnimationFinished = true;
    }

    private IEnumerator HandleConvertResult(EquipmentStats resultEquipment)
    {
        while (!_converAnimationFinished)
        {
            // Yielding 0 waits one frame, the same as yielding null.
            yield return 0;
        }
        _converAnimationFinished = false;
        bool isSuccess = resultEquipment != null;
        // On success the model has already emptied its slots, so redrawing them clears each slot
        // before the slots are hidden.
        BeforeShowConverResult(isSuccess);
        yield return StartCoroutine(_resultController.HandleConvertResult(resultEquipment, convertTries > 0));
        AfterShowConvertResult(isSuccess);
    }

    private void BeforeShowConverResult(bool isSuccess)
    {
        if (isSuccess)
        {
            for (int i = 0; i < _materialSlots.Length; i++)
            {
                UpdateMaterialSlotUI(i, _convertSceneModel.GetMaterialAtIndex(i));
            }
            ShowMaterialSlots(false);
        }
    }

    /// <summary>
    /// Running out of gold ends the batch. A failure then continues or finishes the batch straight
    /// away, while a success waits for OK.
    /// </summary>
    private void AfterShowConvertResult(bool isSuccess)
    {
        if (!isSuccess)
        {
            if (!_convertSceneModel.HasEnoughGold)
            {
                convertTries = 0;
            }
            RefreshUIAfterConvert();
        }
    }

    private void HandleConvertSuccess()
    {
        convertTries = 0;
        _needToRefreshList = true;
        RefreshListIfNeeded();
        RefreshUIAfterConvert();
        ShowMaterialSlots(true);
    }

    /// <summary>
    /// Either schedules the next attempt or ends the batch by hiding the overlay and restoring the
    /// multi button.
    /// </summary>
    private void RefreshUIAfterConvert()
    {
        OnMaterialChanged();
        if (convertTries > 0)
        {
            StartCoroutine(WaitAndTryNextConvert());
        } else
        {
            overlay.SetActive(false);
            _resultController.SetMultiConvertActive(true);
        }
        UpdateItemCount();
    }

    /// <summary>
    /// The count is checked again after the pause because Stop may have been pressed during it.
    /// </summary>
    private IEnumerator WaitAndTryNextConvert()
    {
        yield return new WaitForSeconds(1);
        if (convertTries > 0)
        {
            NextConvert();
        } else
        {
            RefreshUIAfterConvert();
        }
    }
}
