/*
 * Renders one achievement row. Initialize stores the achievement and the claim callback, then
 * fills in the title, description, progress text, claim button, checkmark, progress bar, reward
 * thumbnail and tips source. OnClaim hands the stored achievement back to that callback. The
 * progress bar measures fill from the previous tier of the same stat rather than from zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementListCell : MonoBehaviour {
  [SerializeField]
  private Text _title;
  [SerializeField]
  private Text _description;
  [SerializeField]
  private Text _progress;
  [SerializeField]
  private GameObject _claimButton;
  [SerializeField]
  private GameObject _completeCheckmark;
  [SerializeField]
  private ItemThumbnail _rewardThumbnail;
  [SerializeField]
  private EquipmentBgComponent _equipmentBgComponent;
  [SerializeField]
  private Text _rewardAmount;
  [SerializeField]
  private Transform _progressBar;
  [SerializeField]
  private TipsButton _tipsButton;

  private ThriftMasterData.Achievement _achievement;
  public ThriftMasterData.Achievement Achievement { get { return _achievement; } }

  /// <summary>
  /// Each Initialize assigns this instead of adding to it, so a reused cell notifies only its
  /// latest callback.
  /// </summary>
  private event System.Action<ThriftMasterData.Achievement> _onClaim;

  public void Initialize(ThriftMasterData.Achievement achievement, System.Action<ThriftMasterData.Achievement> onClaim) {
    _achievement = achievement;
    _onClaim = onClaim;
      
    InitializeUI(_achievement);
  }

  public void OnClaim() {
    if (null != _onClaim) {
      _onClaim(_achievement);
    }
  }

  private void InitializeUI(ThriftMasterData.Achievement achievement) {
    _title.text = achievement.Title;
    _description.text = achievement.Description;
    _progress.text = string.Format("{0} / {1}", achievement.Progress, achievement.Amount);
    // Claimable and claimed are separate flags, so the button and the checkmark are toggled
    // independently.
    _claimButton.SetActive(achievement.IsClaimable);
    _completeCheckmark.SetActive(achievement.IsClaimed);

    var scale = _progressBar.localScale;
    scale.x = GetProgressScalar(achievement);
    _progressBar.localScale = scale;

    LoadRewardThumbnail(achievement);
      
    var stat = achievement.Stat;

    if(_tipsButton != null) {
      _tipsButton.SetInfoSource(stat);
    } 
  }

  /// <summary>
  /// Finds the master reward by id and shows only the first item of its reward list. The item type
  /// is converted by enum name, so its name must match a Const.ProductType member.
  /// </summary>
  private void LoadRewardThumbnail(ThriftMasterData.Achievement achievement) {
    var reward = BridaFen.Common.SuperNovaModelManager.Instance.Get<ThriftMasterData.MasterData>()
      .Reward.Find(r => r.RewardId == achievement.RewardId);
    var gamerReward = new GamerReward(reward.RewardId);
    var item = gamerReward.GetRewardItemList()[0];
    var itemType = (Const.ProductType)System.Enum.Parse(typeof(Const.ProductType), item.Type.ToString());
    _rewardThumbnail.LoadThumbnail(itemType, item.Id, Const.CharacterAssetType.Face);
    _rewardAmount.text = string.Format("x{0}", item.Quantity);
    _equipmentBgComponent.SetRarityBg(itemType, item.Id);
  }

  /// <summary>
  /// Tiers are the master achievements with the same Stat and DailyStat, sorted by Amount; the
  /// largest Amount below this achievement's becomes the baseline. Example: tiers 10, 50 and 100,
  /// this one at 50 with progress 30, gives (30-10)/(50-10) = 0.5. The first tier uses baseline 0,
  /// and the result is clamped to 0..1.
  /// </summary>
  private float GetProgressScalar(ThriftMasterData.Achievement achievement) {
    var levelUnits = BridaFen.Common.SuperNovaModelManager.Instance.Get<ThriftMasterData.MasterData>().Achievement
      .FindAll(a => a.Stat == achievement.Stat && a.DailyStat == achievement.DailyStat);

    levelUnits.Sort((a, b) => a.Amount.CompareTo(b.Amount));
    int prevLevelAmount = 0;
    foreach (var level in levelUnits) {
      if (level.Amount < achievement.Amount) {
        prevLevelAmount = level.Amount;
      } else {
        break;
      }
    }
    return Mathf.Clamp01((float)(achievement.Progress - prevLevelAmount) / (achievement.Amount - prevLevelAmount));
  }
}
