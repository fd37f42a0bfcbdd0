/*
 * One tier row in the UGS list: Init shows the tier's name and energy cost, stores the tier and
 * click callback, and shows a lock mark that also disables the button.
 */
using System;
using ThriftMasterData;
using UnityEngine;
using UnityEngine.UI;


public class UgsTierListCell : MonoBehaviour
{
    [SerializeField]
    private Text nameLabel;

    [SerializeField]
    private Image bg;

    [SerializeField]
    private Text energyCost;

    [SerializeField]
    private GameObject locked;

    [SerializeField]
    private BBButton button;

    public UgsDeckTier Tier { private set; get; }

    public void Init(UgsDeckTier tier, bool isLocked, Action<UgsDeckTier> onClickCallback)
    {
        Tier = tier;
        nameLabel.text = tier.Name;
        energyCost.text = tier.EnergyCost.ToString();
        onClick = onClickCallback;
        locked.SetActive(isLocked);
        button.interactable = !isLocked;
    }

    public void SetBackground(Sprite bgSprite)
    {
        bg.sprite = bgSprite;
    }

    /// <summary>
    /// Passes the tier stored by Init to the callback; before Init it does nothing.
    /// </summary>
    public void OnClick()
    {
        if (onClick != null)
        {
            onClick(Tier);
        }
    }

    private Action<UgsDeckTier> onClick;
}
