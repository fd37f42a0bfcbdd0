/*
 * On each model change, RefreshTableView is subscribed to the model's refreshView and the gift
 * list is requested. Every refresh builds a new data source from the model's current gifts, which
 * binds itself to the table. A single claim checks the outcome first and only then blocks input
 * and claims; claim-all claims directly. Both play the result cutin coroutine, refresh the table
 * and end their Crittercism transaction, and claim-all shows its outcome popup afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BridaFen.MVP;
using BridaFen.Supernova.Client;
using GiftScene;

using UnityEngine;
using UnityEngine.UI;
using BridaFen.Common;
using System.Linq;

public class GiftSceneController : SceneController<GiftSceneModel> 
{
	[SerializeField]
	BBButton _claimAllButton;

    [SerializeField]
    private GameObject cellPrefab;

    [SerializeField]
    private UITableView _tableView;

    /// <summary>
    /// A one-column table source. The row count comes from the gift list, every cell's size comes
    /// from the prefab's LayoutElement, and all rows share the prefab name as their reuse id.
    /// </summary>
    private class _GiftDataSource : IUITableViewDataSource
    {
        private UITableView _tableView;

        private GameObject _cellPrefab;

        private Action<GiftSceneModel.GiftData> _onClick;

        private List<GiftSceneModel.GiftData> _giftList = new List<GiftSceneModel.GiftData>();

        private _GiftDataSource() { }

        public _GiftDataSource(UITableView tableView, List<GiftSceneModel.GiftData> giftList,
            GameObject cellPrefab, Action<GiftSceneModel.GiftData> onClick)
        {
			_tableView = tableView;
			_cellPrefab = cellPrefab;
			_onClick = onClick;
			_giftList = giftList;
			// Assigning itself as DataSource is what lets RefreshTableView just construct an
			// instance without keeping it.
			_tableView.DataSource = this;
        }

        #region Implementation of ITableViewDataSource
        public int NumberOfColumns
		{
			get { return 1; }
		}

        public virtual int NumberOfCells
        {
            get 
            {
				return _giftList.Count;
            }
        }

        public virtual float GetCellWidth()
        {
            return _cellPrefab.GetComponent<LayoutElement>().preferredWidth;
        }

        public virtual float GetCellHeightForRow(int row)
        {
            return _cellPrefab.GetComponent<LayoutElement>().preferredHeight;
        }

        public virtual string GetReusableIdForRow(int row)
        {
            return _cellPrefab.name;
        }

        /// <summary>
        /// The row selects the gift, and each cell gets the same claim callback.
        /// </summary>
        public virtual void InitializeCell(int row, int index, Transform cell)
        {
            var giftCell = cell.GetComponent<GiftCell>();

            giftCell.Init(_giftList[row], _onClick);
        }

        public virtual Transform InstantiateCell(int row, int index)
        {
            var go = (GameObject)Instantiate(_cellPrefab);
            return go.transform;
        }
        #endregion
    }

    #region Overrides of SceneController

    protected override void SceneController_OnModelChanged()
    {
		model.refreshView += RefreshTableView;
        model.RequestGiftList();
    }

	public void OnClaimAll()
    {
        Reporting.ReportCrittercismBeginTransaction("ClaimAll");

		model.ClaimAllGifts(OnAllGiftClaimed);
    }

    #endregion Overrides of SceneController

    private void RefreshTableView()
    {
        // Rows follow the order of the model's dictionary values; the claim-all button is hidden
        // when no gifts remain.
        new _GiftDataSource(_tableView, model.GiftDatas.Values.ToList(), cellPrefab, ClaimSingleGift);

		_claimAllButton.gameObject.SetActive(model.GiftDatas.Count > 0);
    }

    /// <summary>
    /// The outcome is checked before any request. Only Success blocks input and claims; a full
    /// roster or inventory only shows its popup. Input is restored in OnSingleGiftClaimed after the
    /// cutin.
    /// </summary>
    private void ClaimSingleGift(GiftSceneModel.GiftData giftData)
    {
        Reporting.ReportCrittercismBeginTransaction("ClaimSingle");

		GiftSceneModel.ClaimOutcome outcome = model.GetClaimOutcome(giftData);
		HandleClaimOutcome(outcome, () =>
		{
			BBUtils.SetRaycastEnabled(gameObject, false);
			model.ClaimSingleGift(giftData, OnSingleGiftClaimed);
		});
    }

    private void ShowInventoryFullPopup(string title, string message)
    {
        StandardPopupDataModel model = StandardPopupDataModel.Ok(title, message);
		Singleton<MVPStack>.Instance.Push(new Popup(model, model.scene, true));
    }

	private void OnSingleGiftClaimed(GiftClaimResponse response)
	{
		StartCoroutine(ShowResultCutin(response, () =>
		{
			RefreshTableView();
			BBUtils.SetRaycastEnabled(gameObject, true);
			Reporting.ReportCrittercismEndTransaction("ClaimSingle");
		}));
	}

    /// <summary>
    /// The outcome is handled after the refresh without an onSuccess action, so Success adds
    /// nothing here, while a full outcome shows its popup after the results.
    /// </summary>
    private void OnAllGiftClaimed(GiftClaimResponse response, GiftSceneModel.ClaimOutcome outcome)
	{
		StartCoroutine(ShowResultCutin(response, () =>
		{
			RefreshTableView();
			HandleClaimOutcome(outcome);
			Reporting.ReportCrittercismEndTransaction("ClaimAll");
		}));
    }

	/// <summary>
	/// Soul and Gear use the same localized text, formatted with the kind name in both slots;
	/// outcomes not listed do nothing.
	/// </summary>
	private void HandleClaimOutcome(GiftSceneModel.ClaimOutcome outcome, Action onSuccess = null)
	{
		switch (outcome)
		{
			case GiftSceneModel.ClaimOutcome.CharacterFull:
				ShowInventoryFullPopup(
					BBLocalization.Get("popup_title_gift_claim_roster_expansion"),
					BBLocalization.Get("popup_content_gift_claim_roster_expansion")
				);
				break;
			case GiftSceneModel.ClaimOutcome.SoulFull:
				ShowInventoryFullPopup(
					BBLocalization.Get("popup_title_gift_claim_inventory_expansion"),
					string.Format(BBLocalization.Get("popup_content_gift_claim_inventory_expansion"), "Soul", "Soul")
				);
				break;
			case GiftSceneModel.ClaimOutcome.GearFull:
				ShowInventoryFullPopup(
					BBLocalization.Get("popup_title_gift_claim_inventory_expansion"),
					string.Format(BBLocalization.Get("popup_content_gift_claim_inventory_expansion"), "Gear", "Gear")
				);
				break;
			case GiftSceneModel.ClaimOutcome.Success:
				if (onSuccess != null) onSuccess();
				break;
		}
	}

	private IEnumerator ShowResultCutin(GiftClaimResponse response, Action onComplete)
	{
		// A null response skips the cutin, but onComplete still runs so the table refreshes.
		if(response != null) yield return StartCoroutine(EventCutinManager.ShowNewCharacterCutin(response.GetAllExtraResults()));
		if (onComplete != null) onComplete();
		yield return 0;
	}
}
