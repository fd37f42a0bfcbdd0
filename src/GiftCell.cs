/*
 * Shows one gift row: title with quantity, thumbnail, rarity background, description and time
 * remaining, with a claim button that passes the gift to the callback given in Init.
 */
using UnityEngine;
using UnityEngine.UI;

public class GiftCell : MonoBehaviour
{
    [SerializeField]
    private Text titleLabel;

    [SerializeField]
    private Text descLabel;

    [SerializeField]
    private Text timeLabel;

    [SerializeField]
    private Text timeTitle;

    [SerializeField]
    private ItemThumbnail thumbnail;

    [SerializeField]
    private EquipmentBgComponent _equipmentBgComponent;

    public GiftSceneModel.GiftData Gift { get; private set; }

    private System.Action<GiftSceneModel.GiftData> _onClaim;

    public void Init(GiftSceneModel.GiftData giftData, System.Action<GiftSceneModel.GiftData> onClaim)
    {
        Gift = giftData;
        _onClaim = onClaim;
        UpdateUI();
    }

    public void OnClaimClick()
    {
        if (_onClaim != null)
        {
            _onClaim(Gift);
        }
    }

    /// <summary>
    /// Uses Gift, so Init must run first. The time text joins only the non-zero day, hour and
    /// minute parts; for example, 1 day, 3 hours and 0 minutes gives "1d 3h ", and under one minute
    /// gives an empty text. More than 1000 days hides the time title and clears the text.
    /// </summary>
    public void UpdateUI()
    {
        titleLabel.text = string.Format("{0} x{1}", Gift.title, Gift.quantity);

        thumbnail.LoadThumbnail(Gift.productType, Gift.productId, Const.CharacterAssetType.Face);

        _equipmentBgComponent.SetRarityBg(Gift.productType, Gift.productId);

		System.TimeSpan timeSpan = Gift.timeLeft;
        string timeLeftStr = string.Empty;
		if (timeSpan.Days > 0)
			timeLeftStr += string.Format("{0}d ", timeSpan.Days.ToString("f0"));

		if (timeSpan.Hours > 0)
			timeLeftStr += string.Format("{0}h ", timeSpan.Hours.ToString("f0"));

		if (timeSpan.Minutes > 0)
			timeLeftStr += string.Format("{0}m ", timeSpan.Minutes.ToString("f0"));

        if (timeSpan.TotalDays > 1000)
        {
            timeTitle.enabled = false;
            timeLeftStr = string.Empty;
        }
        else
        {
            timeTitle.enabled = true;
        }

		timeLabel.text = timeLeftStr;

        descLabel.text = Gift.desc;
    }
}
