/// <summary>
/// Describes one reward entry for the reward cutin. MakeRewardParam fills one per gacha result with
/// title, quantity, reward type, product type and id.
/// </summary>
public class RewardParam
{
    public string Title;
    public int Quantity;
    public Const.RewardType RewardType;
    public Const.ProductType ProductType;
    public int ProductId;

    public RewardParam(string rwdTitle, int RwdAmount, Const.RewardType rewardType, Const.ProductType productType, int productId)
    {
        Title = rwdTitle;
        Quantity = RwdAmount;
        RewardType = rewardType;
        ProductType = productType;
        ProductId = productId;
    }
}
