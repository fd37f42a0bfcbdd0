/*
 * Holds the data for the bundle detail popup: the bank bundle, its shop record and the purchase
 * and close callbacks, all taken at construction. The nested data source feeds a single-column
 * table view with one cell per reward. The reward list is built once, on the first request, from a
 * reward id derived from the shop record.
 */
using System;
using System.Collections.Generic;

public class BundleDetailPopupModel : BridaFen.MVP.PopupModel
{
	/// <summary>
	/// Pairs the bank bundle with its shop record; the parameterless constructor lets callers set
	/// the two properties afterwards.
	/// </summary>
	public class Config
	{
		public Config(SELLEVAN.Bank.VCBundle bundleItem, ThriftMasterData.ShopBundle shopBundle)
		{
			bundleBankItem = bundleItem;
			this.shopBundle = shopBundle;
		}

		public Config() { }

		public SELLEVAN.Bank.VCBundle bundleBankItem { get; set; }
		public ThriftMasterData.ShopBundle shopBundle { get; set; }
	}

	/// <summary>
	/// Table view data source that sizes every cell from the prefab's LayoutElement and uses the
	/// prefab name as the reuse id, so all rows share one cell type.
	/// </summary>
	public class BundleDetailDataSrouce : IUITableViewDataSource
	{
		private BundleDetailPopupModel bundleDetailModel;
		private UnityEngine.GameObject prefab;

		public BundleDetailDataSrouce(BundleDetailPopupModel model, UnityEngine.GameObject prefab)
		{
			bundleDetailModel = model;
			this.prefab = prefab;
		}

		float IUITableViewDataSource.GetCellWidth() { return prefab.GetComponent<UnityEngine.UI.LayoutElement>().preferredWidth; }
		float IUITableViewDataSource.GetCellHeightForRow(int row) { return prefab.GetComponent<UnityEngine.UI.LayoutElement>().preferredHeight; }
		string IUITableViewDataSource.GetReusableIdForRow(int row) { return prefab.name; }

		void IUITableViewDataSource.InitializeCell(int row, int index, UnityEngine.Transform cell)
		{
			BundleDetailCell detailCell = cell.GetComponent<BundleDetailCell>();
			// Uses the index argument, not the row, to pick the reward.
			detailCell.Initialize(bundleDetailModel.GetRewards()[index]);
		}

		UnityEngine.Transform IUITableViewDataSource.InstantiateCell(int row, int index)
		{
			UnityEngine.GameObject cell = UnityEngine.Object.Instantiate(prefab);
			return cell.transform;
		}

		int IUITableViewDataSource.NumberOfColumns { get { return 1; } }
		/// <summary>
		/// Each read goes through GetRewards, which reuses the GamerReward built on the first call.
		/// </summary>
		int IUITableViewDataSource.NumberOfCells { get { return bundleDetailModel.GetRewards().Count; } }
	}

	public System.Action<SELLEVAN.Bank.VCBundle> onPurchase;
	public System.Action onClose;
	[NonSerialized]
	public SELLEVAN.Bank.VCBundle item;
	[NonSerialized]
	public ThriftMasterData.ShopBundle shopBundle;

	/// <summary>
	/// Created by GetRewards on first use and kept for the life of the model.
	/// </summary>
	private GamerReward _gamerReward;

	public BundleDetailPopupModel(Config config, System.Action<SELLEVAN.Bank.VCBundle> onPurchase, System.Action onClose)
	{
		scene = BridaFen.MVP.SceneName.BundleDetailPopupScene;
		this.onPurchase = onPurchase;
		item = config.bundleBankItem;
		shopBundle = config.shopBundle;
		this.onClose = onClose;
	}

	public List<GamerReward.RewardItem> GetRewards()
	{
		// Built only on the first call, so later changes to shopBundle do not rebuild the reward
		// list.
		if (_gamerReward == null)
		{
			_gamerReward = new GamerReward(CurrencyPopupModel.RewardId(shopBundle));
		}
		return _gamerReward.GetRewardItemList();
	}
}
