using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The boost badge over a battle commander: the boost's icon and its amount as a percentage.
/// </summary>
public class BattleBoostComponent : MonoBehaviour
{
    public Image icon;
    public Text amountLabel;

    /// <summary>
    /// A null icon name keeps the icon hidden and shows only the amount.
    /// </summary>
    public void ShowBoost(string iconName, float boost)
    {
        if (icon != null)
        {
            icon.gameObject.SetActive(!string.IsNullOrEmpty(iconName));
            if (!string.IsNullOrEmpty(iconName))
                icon.sprite = Resources.Load<Sprite>(iconName);
        }
        if (amountLabel != null)
            amountLabel.text = string.Format("+{0}%", Mathf.RoundToInt(boost * 100f));
    }
}
