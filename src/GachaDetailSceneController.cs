/*
 * Builds a gacha's detail page as a vertical list. It first loads the needed prefabs into the
 * bundle cache, then creates an optional header, one cell per offer when the offer list is
 * enabled, and an optional footer, adding them under the table in that order. After that it lays
 * out the table, resets the scroll view and forces every cell to x = 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BridaFen.UIStack;
using BridaFen.EZBundles;
using ThriftMasterData;
using BridaFen.Supernova.Client;

	public class GachaDetailSceneController : BBSceneControllerBase {

		public AssetBundleContainer assetBundleContainer;
		public UITable listGrid;
		public UIScrollViewPositionResetter scrollViewResetter;

		private GachaDetailModel model;

		void Start() {
			// The list is built only when the scene model is a GachaDetailModel; otherwise the
			// table stays empty.
			model = sceneModel as GachaDetailModel;
			if (model != null) {
				StartCoroutine (SetupList ());
			}
		}

		IEnumerator SetupList() {
			Gacha gacha = model.Gacha;

			// Waits until the prefabs are cached, because GetInstance below creates the header,
			// offer and footer objects from that cache.
			yield return StartCoroutine (EZBundleManager.Instance.LoadToCache (AssetPath.GetGachaDetailPrefabPaths (gacha)));

			var instances = new List<GameObject>();

			// The detail settings are looked up by gacha id; they decide whether a header, an
			// offer list or a footer appears.
			GachaDetail gachaDetail = ModelManager.Instance.Get<MasterData>().GachaDetail[gacha.Id];

			if (gachaDetail != null) {
				// Setup Header
				if (!string.IsNullOrEmpty (gachaDetail.HeaderPrefabFilePath)) {
					// Header and footer share the gacha-level template name, while offer cells get
					// their template from each offer's own detail entry.
					GameObject instance = assetBundleContainer.GetInstance<GameObject>(AssetPath.GetGachaDetailHeaderKey(gacha));
					GachaDetailCellLayoutHandler handler = instance.GetComponent<GachaDetailCellLayoutHandler>();
					if(handler != null) {
						handler.Template = gachaDetail.TemplateName;
					}
					listGrid.transform.MakeChild(instance.transform);
					instances.Add (instance);
				}

				// Setup Grid of Offers - if enabled
				if (gachaDetail.ShowOfferList) {
					Gacha.GachaOffer[] offers = gacha.GachaOffers;
					for (int index = 0; index < offers.Length; index++) {
						Gacha.GachaOffer offer = offers[index];
						// Each offer gets its own prefab keyed by that offer. When the cell has a
						// layout handler, it receives the offer's detail entry, its template and
						// the offer's bonuses.
						GameObject instance = assetBundleContainer.GetInstance<GameObject>(AssetPath.GetGachaDetailListKey(offer));
						GachaDetailCellLayoutHandler handler = instance.GetComponent<GachaDetailCellLayoutHandler>();
						if(handler != null) {
							GachaOfferDetail offerDetail = ModelManager.Instance.Get<MasterData>().GachaOfferDetail[offer.Id];
							handler.InfoObject = offerDetail;
							handler.Template = offerDetail.TemplateName;
							handler.InitBonuses(offer);
						}
						listGrid.transform.MakeChild(instance.transform);
						instances.Add (instance);
					}
				}

				if (!string.IsNullOrEmpty (gachaDetail.FooterPrefabFilePath)) {
					GameObject instance = assetBundleContainer.GetInstance<GameObject>(AssetPath.GetGachaDetailFooterKey(gacha));
					GachaDetailCellLayoutHandler handler = instance.GetComponent<GachaDetailCellLayoutHandler>();
					if(handler != null) {
						handler.Template = gachaDetail.TemplateName;
					}
					listGrid.transform.MakeChild(instance.transform);
					instances.Add (instance);
				}
			}

			// The table is laid out, the scroll view is reset to its start, and the table is laid
			// out again with the reset position in place.
			listGrid.Reposition ();

			scrollViewResetter.ResetPosition();

			listGrid.Reposition ();

			// Make sure each cell added to the table is set to x = 0.
			foreach(GameObject obj in instances) {
				// Only x is overwritten; the y and z values set by the table layout are kept.
				var pos = obj.transform.localPosition;
				obj.transform.localPosition = new Vector3(0, pos.y, pos.z);
			}
		}


	}
