/*
 * Builds a client-side list of reward items from the master reward rows that share one reward id,
 * with display names added, and sums quantities per product. The constructor fills the list once.
 * GetRewardItemList returns that same list object and GetProductCount scans it, so both see any
 * later changes callers make to it.
 */
using System.Collections.Generic;

using BridaFen.Common;
using ThriftMasterData;

/// <summary>
/// リワードクライアント側オブジェクト
/// </summary>
public class GamerReward
{
    private List<RewardItem> itemList = new List<RewardItem>();

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="rewardId">リワードId</param>
    public GamerReward(long rewardId)
    {
        BuildRewardItemList(rewardId);
    }

    /// <summary>
    /// リワードリスト作成
    /// </summary>
    /// <param name="rewardId">リワードId</param>
    private void BuildRewardItemList(long rewardId)
    {
        // Every master Reward row is scanned and the rows whose RewardId matches are kept in
        // master order; an id with no rows leaves the item list empty.
        List<Reward> exist = SuperNovaModelManager.Instance.Get<MasterData>().Reward;

        List<Reward> itemList = new List<Reward>();
        foreach(Reward reward in exist)
        {
            if(reward.RewardId == rewardId)
            {
                itemList.Add(reward);
            }
        }

        foreach(Reward r in itemList)
        {
            MasterData md = SuperNovaModelManager.Instance.Get<MasterData>();

            RewardItem item = new RewardItem();
            item.Id         = r.ProductId;
            item.Type       = r.ProductType;
            item.Quantity   = r.Quantity;
            item.Desc       = r.Desc;
            // The name is looked up from product type and id, so Type must hold a
            // Const.ProductType value.
            item.Name       = md.GetProductName((Const.ProductType)item.Type, item.Id);
            item.Repeat     = r.Repeat;
            this.itemList.Add(item);
        }
    }

    /// <summary>
    /// リワードアイテムリストを取得する
    /// </summary>
    /// <returns>リワードアイテムリスト</returns>
    public List<RewardItem> GetRewardItemList()
    {
        return this.itemList;
    }
    
    /// <summary>
    /// リワードアイテム製造個数を取得する
    /// </summary>
    /// <returns>アイテムの製造個数</returns>
    public int GetProductCount(Const.ProductType productType, int id)
    {
        // Quantities of all matching items are added up, e.g. two rows for gear 5 with quantities
        // 2 and 3 give 5; no match gives 0.
        int count = 0;
        foreach(RewardItem item in itemList)
        {
            if(item.Type == (int)productType && item.Id == id)
            {
                count += item.Quantity;
            }
        }

        return count;
    }

    /// <summary>
    /// リワード項目
    /// </summary>
    public class RewardItem
    {
        public int      Id;
        public int      Type;
        public int      Quantity;
        public bool     Repeat;
        public string   Name;
        public string   Desc;
    }
}
