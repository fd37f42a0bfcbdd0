using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The next event-point reward: the points so far, the points still to go and the reward they
/// reach (none when every step is reached).
/// </summary>
public class NextEpRewardCell : MonoBehaviour
{
	[SerializeField] private Text _epScoreLabel = null;
	[SerializeField] private Text _epToGoLabel = null;
	[SerializeField] private Text _epRewardTitleLabel = null;
	[SerializeField] private ItemThumbnail _epRewardThumbnail = null;
	[SerializeField] private EquipmentBgComponent _equipmentBgComponent = null;

	public void Setup(long score, long epToGo, GamerReward.RewardItem nextEpGamerRewardItem)
	{
		_epScoreLabel.text = score.ToString();

		if(nextEpGamerRewardItem != null)
		{
			_epToGoLabel.text = epToGo.ToString();
			_epRewardTitleLabel.text = nextEpGamerRewardItem.Name;
			var type = (Const.ProductType)nextEpGamerRewardItem.Type;
			_epRewardThumbnail.LoadThumbnail(type, nextEpGamerRewardItem.Id, Const.CharacterAssetType.Face);
			_equipmentBgComponent.SetRarityBg(type, nextEpGamerRewardItem.Id);
		}
		else
		{
			// Every step is reached: nothing is left to go for.
			_epToGoLabel.text = "--";
			_epRewardTitleLabel.text = string.Empty;
			_epRewardThumbnail.Clear();
			_equipmentBgComponent.Clear();
		}
	}
}
