/*
 * On Start, builds one reward cell per claimed gift from the controller's scene model, then lays
 * them out. Each cell gets its name from master data, its texture from the product asset path and
 * a quantity label; both lookups are keyed by product type and value.
 */
using System;
using BridaFen.Supernova;
using BridaFen.Supernova.Client;
using ThriftMasterData;
using UnityEngine;

namespace LoginBonusPopupScene
{
	public class LoginBonusResults : MonoBehaviour
	{
		// Components
		public UIGrid Grid;
		public GameObject rewardPrefab;
		public LoginBonusPopupSceneCotroller controller;
		
		private PopupDataModel model;
		
		void Start()
		{
			MasterData masterData = ModelManager.Instance.Get<MasterData>();
			
			// The controller's sceneModel must already be a PopupDataModel by this Start;
			// otherwise model is null and the loop throws.
			model = controller.sceneModel as PopupDataModel;
			
			for (int i = 0; i < model.claimGifts.Length; i++)
			{
				GameObject instance = Instantiate(rewardPrefab) as GameObject;
				LoginRewardCell cell = instance.GetComponent<LoginRewardCell>();

				LoginBonusResponse.ClaimGift claimGift = model.claimGifts[i];
							
				// Assign the description
				cell.DescriptionLabel.text = 
					masterData.GetProductName((Const.ProductType)claimGift.Type, claimGift.Value);
				
				// Assign the asset
				cell.RewardTextureProxy.ChangeAsset(
					(AssetId)AssetPath.GetProductAssetPath((Const.ProductType)claimGift.Type, claimGift.Value));
				
				// Assign the quantity
				cell.QuantityLabel.text = string.Format("x {0}", claimGift.Quantity);
				
				// Set it to parent and adjust everything
				instance.transform.parent = Grid.transform;
				// Parenting keeps the world scale, so the scale is reset to match the grid.
				// Quantity 5 shows as "x 5".
				instance.transform.localScale = Vector3.one;
			}
			
			// Lays out the grid once, after all the cells have been added.
			Grid.Reposition();
		}
	}
}
