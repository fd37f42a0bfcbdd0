/*
 * Fills the featured login reward panel: Init keeps the popup model and shows the next featured
 * reward, and UpdateUI can be called again with any day's reward. The reward's first display
 * reward decides whether the commander view or the item view is shown, and the other one is
 * hidden. When there is no reward or no display reward, the text controller gets day -1, which it
 * treats as all received, and the featured area is hidden.
 */
using UnityEngine;

public class FeaturedLoginBonusController : MonoBehaviour
{
    [SerializeField]
    private GameObject featuredArea;

    [SerializeField]
    private LoginBonusCommanderController commanderController;

    [SerializeField]
    private LoginBonusItemController itemController;

    [SerializeField]
    private LoginBonusTextController textController;

    /// <summary>
    /// Set in Init; UpdateUI reads it, so Init must run before any UpdateUI call.
    /// </summary>
    private LoginBonusPopupModel model;

    public void Init(LoginBonusPopupModel theModel)
    {
        model = theModel;

        var nextFeaturedReward = model.NextFeaturedReward;
        UpdateUI(nextFeaturedReward);
    }

    public void UpdateUI(ThriftMasterData.DailyBonusReward dailyBonusReward)
    {
        if (dailyBonusReward != null)
        {
            var currentReward = model.GetDisplayReward(dailyBonusReward);
            if (currentReward != null)
            {
                if (currentReward.ProductType == (int)Const.ProductType.Character)
                {
                    commanderController.gameObject.SetActive(true);
                    commanderController.Init(currentReward);
                    itemController.gameObject.SetActive(false);
                }
                else
                {
                    itemController.gameObject.SetActive(true);
                    itemController.Init(currentReward);
                    commanderController.gameObject.SetActive(false);
                }

                textController.ShowText(dailyBonusReward.Day, model.CurrentBonusDay);
                featuredArea.SetActive(true);

                return;
            }
        }
        textController.ShowText(-1, model.CurrentBonusDay);
        featuredArea.SetActive(false);
    }
}
