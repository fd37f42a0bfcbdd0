/*
 * Holds the texture proxy and labels that one reward cell displays; it has no logic of its own.
 */
using UnityEngine;

namespace LoginBonusPopupScene {
  public class LoginRewardCell : MonoBehaviour {

    public NGUITextureProxy RewardTextureProxy;
    public UILabel DescriptionLabel;
    public UILabel QuantityLabel;
  }
}
