/*
 * Renders one stage ability as a cell. Init copies the id, name, description, cost and icon, works
 * out the lock display and whether the button can be pressed, and keeps a callback that OnClick
 * calls with the ability id.
 */
using UnityEngine;
using UnityEngine.UI;
using ThriftMasterData;
using System;
using BridaFen.MVP;
using BridaFen.Common;


public class StageAbilityCell : MonoBehaviour
{

    [SerializeField]
    private Text titleLabel;

    [SerializeField]
    private Text descLabel;

    [SerializeField]
    private Text costLabel;

    [SerializeField]
    private Image icon;

    [SerializeField]
    private BBButton button;

    [Header("Locked Containers")]
    [SerializeField]
    private GameObject overlay;

    [SerializeField]
    private Image lockSprite;

    [SerializeField]
    private GameObject lockedByProgressContainer;

    [SerializeField]
    private GameObject lockedByDarkStageContainer;

    /// <summary>
    /// Assigned with = in Init, so a second Init replaces the earlier handler rather than adding to
    /// it.
    /// </summary>
    private event Action<int> onClick;
    private int abilityId;

    void Awake()
    {
        // Both lock reasons start hidden; SetLocked then shows at most one of them.
        this.lockedByProgressContainer.SetActive(false);
        this.lockedByDarkStageContainer.SetActive(false);

    }

    public void Init(StageAbility ability, bool unLocked, bool lockedByDarkStage, bool hasEnoughPointsToUseIt, Action<int> onAbilityClick)
    {
        this.abilityId = ability.Id;

        this.onClick = onAbilityClick;

        // The button works only when the ability is unlocked, not blocked by a dark stage, and
        // affordable; if any one of these fails, the button is disabled.
        bool isEnabled = unLocked && !lockedByDarkStage && hasEnoughPointsToUseIt;

        this.SetLocked(!unLocked, lockedByDarkStage);
        this.SetEnabled(isEnabled);

        this.titleLabel.text = ability.Name;
        this.descLabel.text = ability.Description;
        this.costLabel.text = ability.ApCost.ToString();

        Sprite sprite = SpriteManager.Instance.GetSpriteByName(ability.IconName);
        // When no sprite is found, the icon keeps whatever sprite it already had.
        if (sprite != null)
        {
            this.icon.sprite = sprite;
        }
    }

    private void SetEnabled(bool isEnabled)
    {
        this.button.interactable = isEnabled;
    }

    private void SetLocked(bool lockedByProgress, bool lockedByDarkStage)
    {
        bool shouldDisplayLock = lockedByProgress || lockedByDarkStage;
        this.overlay.SetActive(shouldDisplayLock);
        this.lockSprite.gameObject.SetActive(shouldDisplayLock);
        this.lockedByDarkStageContainer.SetActive(lockedByDarkStage);
        // The dark-stage reason wins: with both flags true, only the dark-stage container shows,
        // and the progress container shows only when it alone applies.
        this.lockedByProgressContainer.SetActive(!this.lockedByDarkStageContainer.activeSelf && lockedByProgress);
    }

    public void OnClick()
    {
        if (this.onClick != null)
        {
            this.onClick(this.abilityId);
        }
    }
}
