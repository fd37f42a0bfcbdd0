/*
 * Fills one cell of a daily-reward grid from a reward entry, the reward to display and the
 * player's current reward day, and reports taps back through a callback. Init must run before
 * OnClick, since OnClick hands on the entry and callback that Init stores; when the cell's day
 * equals the current day, Init also starts a fade-in of the claimed overlay.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using ThriftMasterData;
using System;

public class LoginRewardCell : MonoBehaviour {

    private const float _animationDuration = 0.5f;

    [SerializeField] private ItemThumbnail itemThumbnail;
    [SerializeField] private Text dayLabel;
    [SerializeField] private Text quantityLabel;
    [SerializeField] private CanvasGroup claimedObjectGroup;
    [SerializeField] private BBButton button;
    [SerializeField] private GameObject featuredObject;

    [SerializeField] private EquipmentBgComponent _equipmentBgComponent;

    //--- Member Variable
    private Action<DailyBonusReward> _onClick;
    private DailyBonusReward _dailyBonusReward;

    public void Init(DailyBonusReward dailyBonusReward, Reward displayReward, int playerCurrentRewardDay, Action<DailyBonusReward> onClick) {
        _dailyBonusReward = dailyBonusReward;
        var day = dailyBonusReward.Day;
        var productType = (Const.ProductType)displayReward.ProductType;

        dayLabel.text = day.ToString();

        _equipmentBgComponent.SetRarityBg(productType, displayReward.ProductId);
        itemThumbnail.LoadThumbnail(productType, displayReward.ProductId, Const.CharacterAssetType.Face);

        // The claimed overlay shows for every day up to and including the current day: with
        // current day 3, days 1 to 3 show it and day 4 does not.
        claimedObjectGroup.gameObject.SetActive(playerCurrentRewardDay >= day);
        if (playerCurrentRewardDay == day) {
            StartCoroutine(AnimateClaimed());
        }
        quantityLabel.text = string.Format("x{0}", BBUtils.KiloFormat(displayReward.Quantity));
        _onClick = onClick;
        bool isFeatured = dailyBonusReward.Featured;
        // Only featured entries can be tapped, and only from the current day onward: with current
        // day 3, a featured day 2 is locked while featured days 3 and 4 stay interactive.
        button.interactable = isFeatured && !(day < playerCurrentRewardDay);
        featuredObject.SetActive(isFeatured);
    }

    private IEnumerator AnimateClaimed() {
        yield return StartCoroutine(AnimationHelper.FadeCanvasGroup(claimedObjectGroup, 0f, 1f, _animationDuration, Holoville.HOTween.EaseType.Linear));
    }

    public void OnClick() {
        if (_onClick != null) {
            _onClick(_dailyBonusReward);
        }
    }
}
