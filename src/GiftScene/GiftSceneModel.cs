/*
 * Holds the gift list for the gift scene and binds gifts to reusable cells. InitializeGiftCell
 * copies a gift's fields into a GiftCell and wires its claim button to OnItemSelected. ClaimGift
 * and UpdateASC apply a claim response: they reduce or remove gifts and add claimed currency to
 * the cached balance. _instances tracks the cell objects that were initialized and not yet
 * removed.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Diagnostics;
using BridaFen.SceneTransitionManager;
using BridaFen.Supernova.Client;
using ThriftMasterData;

namespace GiftScene {
	public class GiftSceneModel : SceneModel
	{
		private const int NumOfGiftLines = 8;
		List<GameObject> _instances = new List<GameObject> ();

		public GameObject CellPrefab { get; set;}
		public List<GiftListResponse.Gift> Gifts { get; set;}
		public int ItemCount {
			get {
				return Gifts != null ? Gifts.Count : 0;
			}
		}
		/// <summary>
		/// The line count is fixed at 8, and NumOfAdditionalLinesToBalance is always 0.
		/// </summary>
		public int NumOfLines { get { return NumOfGiftLines; } }
		public int NumOfAdditionalLinesToBalance { get { return 0; } }
		public Action<GiftCell> OnItemSelected { get; set;}

		public void RemoveItem(GameObject go) {
			if (_instances.Contains (go)) {
				_instances.Remove (go);
			}
		}

		/// <summary>
		/// For each result, a cell holding more than the claimed quantity is reduced, so 5 held
		/// with 2 claimed leaves 3. Otherwise the quantity becomes 0, the gift with that id leaves
		/// Gifts, and the cell leaves the tracked instances.
		/// </summary>
		public void ClaimGift(GiftCell giftCell, GiftClaimResponse.GiftClaimedResult[] results) {
			foreach(var result in results) {
				if(giftCell != null && giftCell.quantity > result.Quantity) {
					giftCell.quantity -= result.Quantity;
					giftCell.UpdateStatus();
				}
				else {
					giftCell.quantity = 0;
					int index = Gifts.FindIndex(g => g.Id == giftCell.giftId);
					if(index >= 0) {
						Gifts.RemoveAt(index);
					}
					RemoveItem(giftCell.gameObject);
				}
			}
		}

		public void ClaimAllGifts() {
			// Only the data list is cleared; tracked cells are left as they are.
			Gifts.Clear ();
		}
		
		/// <summary>
		/// Adds up the quantities of Asc-type results, so results of 100 and 50 add 150, and stores
		/// the balance back through Set. Nothing changes when no balance is cached.
		/// </summary>
		public void UpdateASC(GiftClaimResponse.GiftClaimedResult[] results) {
			ASCBalance balance = ModelManager.Instance.Get<ASCBalance> ();
			if (balance != null) {
				int claimedASC = 0;
				foreach (var result in results) {
					if (result.Type == (int)Const.ProductType.Asc) {
						claimedASC += result.Quantity;
					}
				}
				balance.Balance += claimedASC;

				Trace.TraceInformation("Updating balance to "+balance.Balance);
				ModelManager.Instance.Set<ASCBalance>(balance);
			}
		}

		public GameObject InitializeGiftCell(int index, GameObject cell) {
			MasterData masterData = ModelManager.Instance.Get<MasterData> ();
			GiftListResponse.Gift gift = Gifts [index];

			// A cell reused for another index is tracked only once.
			if (!_instances.Contains (cell)) {
				_instances.Add (cell);
			}

			GiftCell giftCellComponent = cell.GetComponent<GiftCell> ();
			giftCellComponent.giftId = gift.Id;
			Const.ProductType type = (Const.ProductType)gift.Type;
			int itemValue = gift.Value;
			giftCellComponent.productType = type;
			giftCellComponent.productId = gift.Value;

			// Get expire time
			TimeSpan timeLeft = ServerTime.UnixTimeStampToDateTime ((long)gift.ExpireAt) - ServerTime.CurrentServerTime;
			giftCellComponent.timeLeft = timeLeft;
			giftCellComponent.quantity = gift.Quantity;
			giftCellComponent.title = masterData.GetProductName(type, itemValue);
			giftCellComponent.desc = gift.Msg;
			// Clearing earlier listeners makes a reused cell fire only for the gift it now shows.
			giftCellComponent.claimButton.onClick.RemoveAllListeners ();
			giftCellComponent.claimButton.onClick.AddListener (delegate {
				OnItemSelected(giftCellComponent);
			});
			giftCellComponent.UpdateStatus ();

			return cell;
		}
	}
}
