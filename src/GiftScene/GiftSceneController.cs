/*
 * Shows the player's gifts as cells fetched from the server and lets the player claim one gift or
 * all of them. Once the model is set, the controller gives it the cell prefab and a selection
 * callback, then requests the list, and the response rebuilds every cell. A single claim checks
 * inventory limits locally before posting, then updates the model and drops the cell when its
 * quantity reaches zero. Claim-all posts once, clears the cells and then refetches the list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using BridaFen.SceneTransitionManager;
using BridaFen.Supernova.Client;
using BridaFen.UIStack;

namespace GiftScene {
    public class GiftSceneController : BBSceneController<GiftSceneModel> {

        public Button claimAllButton;
        public GameObject cellPrefab;
        public VerticalLayoutGroup layoutGroup;

        /// <summary>
        /// Holds the cells made by BuildGifts; RemoveGift destroys only objects found in this list.
        /// </summary>
        private List<GameObject> _giftCells = new List<GameObject> ();

        /// <summary>
        /// These are set before the request starts, so they are in place when the response handler
        /// builds cells.
        /// </summary>
        protected override void SceneController_OnModelChanged () {
            model.CellPrefab = cellPrefab;
            model.OnItemSelected = OnItemSelected;

            StartCoroutine (RequestGiftList ());
        }

        private IEnumerator RequestGiftList () {
            yield return StartCoroutine (
                BBRequest.Get<SupernovaResponseData<GiftListResponse>> (
                    "/gift/list",
                    (SupernovaResponseData<GiftListResponse> response) => {
                        model.Gifts = new List<GiftListResponse.Gift> (response.Result.Gifts);
                        // The claim-all button shows only when at least one gift came back.
                        claimAllButton.gameObject.SetActive (model.Gifts.Count >= 1);
                        BuildGifts ();
                    }
                )
            );
        }

        private void BuildGifts () {
            if (model.Gifts == null) {
                return;
            }

            // Clearing first stops a refetch from leaving the previous list's cells beside the new
            // ones.
            RemoveAllGifts ();

            // Instantiate cells.

            for (int i = 0; i < model.Gifts.Count; i++) {
                GameObject gift = Instantiate (cellPrefab) as GameObject;

                // SetParent keeps the world transform, which can change the local scale, so the
                // next line resets it to one.
                gift.transform.SetParent (layoutGroup.transform);
                gift.transform.localScale = Vector3.one;

                _giftCells.Add (gift);

                model.InitializeGiftCell (i, gift);
            }
        }

        private void RemoveGift (GameObject gift) {
            if (_giftCells.Remove (gift)) {
                Destroy (gift);
            }
        }

        private void RemoveAllGifts () {
            // Each pass removes index 0, so the list shrinks until it is empty.
            while (_giftCells.Count > 0) {
                RemoveGift (_giftCells [0]);
            }
        }

        private void OnItemSelected (GiftCell cell) {
            StartCoroutine (ClaimGift (cell));
        }

        public void OnClaimAll () {
            StartCoroutine (ClaimAllGifts ());
        }

        private void ShowInventoryFullPopup () {
            StandardPopupDataModel popupDataModel = StandardPopupDataModel.Ok (
                Localization.instance.Get ("popup_title_inventory_full"),
                Localization.instance.Get ("popup_content_inventory_full_soul")
            );
            Singleton<UIViewStack>.Instance.Push (
                new UIPopupSceneController (popupDataModel, popupDataModel.scene),
                StackBehaviour.None,
                null
            );
        }

        private IEnumerator ClaimGift (GiftCell giftCell) {
            #region inventory check

            Gamer gamer = ModelManager.Instance.Get<Gamer> ();

            // Soul and gear gifts are blocked when their inventory is full. A character gift is
            // blocked only when the character is not already owned and the character cap is
            // reached. A blocked claim shows the popup and never contacts the server.
            if (giftCell.productType == Const.ProductType.Soul && gamer.HasMaxSouls ()) {
                ShowInventoryFullPopup ();
                yield break;
            }

            if (giftCell.productType == Const.ProductType.Gear && gamer.HasMaxGears ()) {
                ShowInventoryFullPopup ();
                yield break;
            }

            if (giftCell.productType == Const.ProductType.Character) {
                if (!gamer.OwnsCharacter (giftCell.productId) && gamer.HasMaxCharacters ()) {
                    ShowInventoryFullPopup ();
                    yield break;
                }
            }

            #endregion

            // The doubled braces give literal braces, so giftId g7 yields {"claimId" : "g7"}.
            string paramStr = string.Format ("{{\"claimId\" : \"{0}\"}}", giftCell.giftId);
            yield return StartCoroutine (
                BBRequest.Post<SupernovaResponseData<GiftClaimResponse>> (
                    "/gift/claim", paramStr,
                    (SupernovaResponseData<GiftClaimResponse> response) => {
                        model.UpdateASC (response.Result.GiftClaimedResults);
                        model.ClaimGift (giftCell, response.Result.GiftClaimedResults);

                        // The cell stays unless its quantity is zero after the model has handled
                        // the claim.
                        if (giftCell.quantity == 0) {
                            RemoveGift (giftCell.gameObject);
                        }

                        // The button hides once no cells remain.
                        claimAllButton.gameObject.SetActive (_giftCells.Count > 0);

                        StartCoroutine (EventCutinManager.ShowNewCharacterCutin (response.Result.GetAllExtraResults ()));
                    }
                )
            );
        }

        public IEnumerator ClaimAllGifts () {
            yield return StartCoroutine (
                BBRequest.Post<SupernovaResponseData<GiftClaimResponse>> (
                    "/gift/claimAll", null,
                    (SupernovaResponseData<GiftClaimResponse> response) => {
                        // An empty result leaves the model, cells and button unchanged.
                        if (response.Result.GiftClaimedResults.Length > 0) {
                            model.UpdateASC (response.Result.GiftClaimedResults);
                            model.ClaimAllGifts ();

                            RemoveAllGifts ();

                            claimAllButton.gameObject.SetActive (false);

                            StartCoroutine (EventCutinManager.ShowNewCharacterCutin (response.Result.GetAllExtraResults ()));
                        }
                    }
                )
            );
            // This runs after the claim post whether or not anything was claimed, and rebuilds the
            // cells from the server's list.
            yield return StartCoroutine (RequestGiftList ());
        }
    }
}
