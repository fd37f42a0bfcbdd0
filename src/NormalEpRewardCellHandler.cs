/*
 * A normal event point reward cell: after the base setup, it shows the reward's product name, face
 * thumbnail and rarity background, all from its type and id.
 */
using BridaFen.Common;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A component for setting up normal cells of Event Point Rewards
/// </summary>
public class NormalEpRewardCellHandler : EventPointsRewardCellHandler
{
	public ItemThumbnail thumbnail;

	[SerializeField]
	private EquipmentBgComponent _equipmentBgComponent;

	public Text itemNameLabel;

	public override void Init(long currentEventPoints, int threshold, GamerReward.RewardItem item)
	{
		base.Init(currentEventPoints, threshold, item);
		var masterData = SuperNovaModelManager.Instance.Get<ThriftMasterData.MasterData>();
		// The reward stores its type as a number, cast here to the product type enum.
		var type = (Const.ProductType)item.Type;
		itemNameLabel.text = masterData.GetProductName(type, item.Id);
		thumbnail.LoadThumbnail(type, item.Id, Const.CharacterAssetType.Face);
		_equipmentBgComponent.SetRarityBg(type, item.Id);
	}
}
