/*
 * One row of the raid boss reward list. It fills the name, quantity and type labels, then loads
 * the thumbnail either at once or after a per-row delay, so rows appear one after another.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.UI;

public class RaidBossRewardListItemController : MonoBehaviour
{
  [SerializeField] private Text nameText;
  [SerializeField] private Text typeText;
  [SerializeField] private Text amountText;
  [SerializeField] private ItemThumbnail itemThumbnail;

  [SerializeField] private Animator listAnimator;
  [SerializeField] private float animationDelay;

  void OnEnable() {
    // The animator is switched off on every enable, so a reused cell does not replay its reveal
    // until the coroutine turns it back on.
    listAnimator.enabled = false;
  }

  public void Configure(ThriftMasterData.RaidBossGamerReward rbReward, int row) {
    nameText.text = rbReward.reward.Name;
    amountText.text = string.Format("x {0}", rbReward.reward.Quantity);
    typeText.text = rbReward.ignoreType ?
      string.Empty : BBLocalization.Get(rbReward.type.ToString().ToLower() + "_reward");

    // A negative row means no animation; the data source passes -1 when not animating. Row 3 with
    // an animationDelay of 0.2 waits 0.6 s before appearing.
    if (row < 0) {
      LoadThumbnail(rbReward.reward);
    } else {
      StartCoroutine(ShowAnimationCoroutine(rbReward.reward, row));
    }
  }

  IEnumerator ShowAnimationCoroutine(GamerReward.RewardItem reward, int row) {
    listAnimator.gameObject.SetActive(false);

    yield return new WaitForSeconds(row * animationDelay);

    listAnimator.enabled = true;
    listAnimator.gameObject.SetActive(true);
    LoadThumbnail(reward);
  }

  void LoadThumbnail(GamerReward.RewardItem reward) {
    // The EP reward id uses its own image category, while other rewards cast their Type to a
    // product type.
    if (reward.Id == ThriftMasterData.RaidBoss.epRewardId) {
      itemThumbnail.LoadThumbnail(Const.ImageCategory.EpReward, Const.ProductType.Item, reward.Id, Const.CharacterAssetType.Face);  
    } else {
      itemThumbnail.LoadThumbnail((Const.ProductType) reward.Type, reward.Id, Const.CharacterAssetType.Face);
    }
  }
}
