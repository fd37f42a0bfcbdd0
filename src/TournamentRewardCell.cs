/*
 * Fills a normal reward-list row from a reward item and its tournament reward entry. The raw
 * reward Type is cast to ProductType and used with the item Id to find the product name in master
 * data, the rarity background and the face thumbnail. The row also shows the quantity prefixed
 * with "x" and the rank from the tournament reward.
 */
using BridaFen.Common;
using UnityEngine;
using UnityEngine.UI;

public class TournamentRewardCell : MonoBehaviour
{
    [SerializeField]
    private ItemThumbnail _thumbnail;

    [SerializeField]
    private Text _itemNameLabel;

    [SerializeField]
    private Text _itemQuantityLabel;

    [SerializeField]
    private Text _rankText;

    [SerializeField]
    private EquipmentBgComponent _equipmentBgComponent;

    public void Init(TournamentRewardListModel.TournamentRewardItem tournamentRewardItem)
    {
        ThriftMasterData.MasterData data = SuperNovaModelManager.Instance.Get<ThriftMasterData.MasterData>();
        GamerReward.RewardItem rewardItem = tournamentRewardItem.rewardItem;
        ThriftMasterData.TournamentReward tournamentReward = tournamentRewardItem.tournamentReward;
        Const.ProductType productType = (Const.ProductType)rewardItem.Type;
        _itemNameLabel.text = data.GetProductName(productType, rewardItem.Id);
        _itemQuantityLabel.text = $"x{rewardItem.Quantity}";
        _equipmentBgComponent.SetRarityBg(productType, rewardItem.Id);
        _thumbnail.LoadThumbnail(productType, rewardItem.Id, Const.CharacterAssetType.Face);
        _rankText.text = tournamentReward.Rank.ToString();
    }
}
