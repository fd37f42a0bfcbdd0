/*
 * Fills a chapter-clear popup with one reward cell per reward in the scene model. Start hands the
 * model's reward dialog to SetRewards, which clears the grid, then builds each cell and fills it
 * from master data, and lays the grid out once after all cells are added.
 */
using UnityEngine;
using BridaFen.SceneTransitionManager;

public class ChapterClearPopupController : PopupController 
{
	public UIGrid listGrid;
	public GameObject cellPrefab;
	public GameObject rewardsContainer;

	public virtual void Awake()
	{
		base.Awake();
		// Creates the StartupManager singleton through Singleton<T>.Instantiate as the popup
		// wakes.
		Singleton<StartupManager>.Instantiate();
	}

	void Start() 
	{
		PopupModel model = (PopupModel)this.sceneModel;

		SetRewards(model.rewardInfos);
	}

	private void SetRewards(StageEvent.RewardDialog infos) 
	{
		ThriftMasterData.MasterData master = BridaFen.Supernova.Client.ModelManager.Instance.Get<ThriftMasterData.MasterData>();

		// Removing old cells first stops a repeated call from stacking new rewards on top of
		// earlier ones.
		listGrid.transform.DestroyChildren();

		for (int i = 0; i < infos.Rewards.Length; ++i)
		{
			RewardDesc rewardInfo = infos.Rewards[i];			

			GameObject go = Instantiate(cellPrefab) as GameObject;
			go.transform.parent = listGrid.transform;
			// Setting transform.parent keeps the world transform, so scale and position are reset
			// to the grid's local origin and left for Reposition to place.
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = Vector3.zero;

			PvpRewardCell rewardCell = go.GetComponent<PvpRewardCell>();
			RewardDesc.ProductPayload payload = rewardInfo.GetPayload<RewardDesc.ProductPayload>();
			rewardCell.productId = payload.ProductId;
			rewardCell.productType = (Const.ProductType) payload.ProductType;
			rewardCell.name = master.GetProductName(rewardCell.productType, rewardCell.productId);
			rewardCell.quantity = rewardInfo.Quantity;
			rewardCell.UpdateStatus();
		}
		listGrid.Reposition();
	}


	public class PopupModel : PopupController.Model
	{
		public StageEvent.RewardDialog rewardInfos;
	}
}
