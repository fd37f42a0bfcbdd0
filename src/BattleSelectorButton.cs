/*
 * Drives one commander button in battle. It shows a BattleCharacter's portrait, its stats with
 * buffs applied, its skill name and its skill stat icon, and turns presses into select, deselect
 * or skill-use actions. A tap goes through OnClick. An upward swipe of at least yThreshold pixels,
 * measured from press to release, selects the character with useSkill set. The owner decides
 * selection through a registered select callback and deselect predicate. The button follows the
 * character's property changes to refresh HP, cooldown, buffs and stats.
 */
using BridaFen.UIStack;
using BridaFen.Supernova.Client;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using UnityEngine;

public class BattleSelectorButton : MonoBehaviour
{
    public GameObject button;
    public Const.Team team;
    public UIButton uiButton;
    public BattleCommander commander;
    public UILabel attackLabel;
    public UILabel defenseLabel;
    public UILabel wisdomLabel;
    public UILabel skillNameLabel;
    public UISprite skillModIcon;

    /// <summary>
    /// Distance Show(false) moves the button; player buttons move down and enemy buttons move up.
    /// </summary>
    Vector3 buttonMoveOffset = new Vector3(0, 330, 0);
    /// <summary>
    /// Set in Awake from the button's layout position; Reset and Show(true) return the button
    /// there.
    /// </summary>
    Vector3 origPosition = new Vector3(0, 0, 0);

    public bool Selected { get; private set; }
    public int BattleCharacterIndex { get; set; }

    BattleCharacter battleCharacter;

    public UnityEngine.SpriteRenderer haloEffect;
    private Color haloColor;
    public UnityEngine.Color haloColorOnPress;

    /// <summary>
    /// Set by TriggerSwipe on release; OnClick reads it to skip handling a press that was a swipe.
    /// </summary>
    bool isSwipe;

    Vector2 firstPressPos = new Vector2();
    Vector2 secondPressPos = new Vector2();
    /// <summary>
    /// Minimum upward movement in screen pixels for a release to count as a skill swipe; sideways
    /// or downward movement never qualifies.
    /// </summary>
    float yThreshold = 50;


    void Awake()
    {
        origPosition = button.transform.localPosition;
        if (haloEffect != null)
        {
            haloColor = haloEffect.color;
        }
    }

    /// <summary>
    /// Called with this button and the useSkill flag, before the button marks itself selected.
    /// </summary>
    private Action<BattleSelectorButton, bool> selectAction;
    public void SetSelectAction(Action<BattleSelectorButton, bool> onSelect)
    {
        selectAction = onSelect;
    }

    /// <summary>
    /// Must return true for a deselect click to take effect, so the owner can refuse it.
    /// </summary>
    private Func<BattleSelectorButton, bool> onDeselectClick;
    public void SetOnDeselectClickAction(Func<BattleSelectorButton, bool> onDeselect)
    {
        onDeselectClick = onDeselect;
    }

    /// <summary>
    /// On desktop, the mouse-down and mouse-up frames give the start and end points. On Android and
    /// iPhone, the first touch's Began and Ended phases do. In both cases the halo takes the
    /// pressed colour at start and gets its original colour back on release.
    /// </summary>
    void OnPress()
    {
        if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
        {
            if (Input.GetMouseButtonDown(0))
            {
                firstPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                if (haloEffect != null) haloEffect.color = haloColorOnPress;
            }

            if (Input.GetMouseButtonUp(0))
            {
                secondPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

                // Example: a press at y=100 and a release at y=180 give swipe.y=80, which is at
                // least 50, so TriggerSwipe treats it as a skill swipe.
                Vector3 swipe = new Vector3(secondPressPos.x - firstPressPos.x, secondPressPos.y - firstPressPos.y);
                if (haloEffect != null) haloEffect.color = haloColor;
                TriggerSwipe(swipe);
            }
        }
        else
        {
            if (Input.touches.Length > 0)
            {
                Trace.TraceInformation("Swipe Debugger OnPress Input.touches.Length " + Input.touches.Length);
                Touch t = Input.GetTouch(0);

                Trace.TraceInformation("Swipe Debugger t.phase " + t.phase);

                if (t.phase == TouchPhase.Began)
                {
                    firstPressPos = new Vector2(t.position.x, t.position.y);
                    if (haloEffect != null) haloEffect.color = haloColorOnPress;
                }

                if (t.phase == TouchPhase.Ended)
                {
                    secondPressPos = new Vector2(t.position.x, t.position.y);

                    Vector3 swipe = new Vector3(secondPressPos.x - firstPressPos.x, secondPressPos.y - firstPressPos.y);
                    if (haloEffect != null) haloEffect.color = haloColor;
                    TriggerSwipe(swipe);
                }
            }

        }

    }

    void OnClick()
    {
        if (isSwipe || !Singleton<TutorialController>.Instance.IsClickEnabled)
        {
            Trace.TraceInformation("Swipe action. Aborting OnClick");
            return;
        }

        if (Selected)
        {
            OnDeselectClick();
        }
        else
        {
            OnSelectClick(false);
        }
    }

    public void Reset()
    {
        button.transform.localPosition = origPosition;
        Selected = false;
    }

    /// <summary>
    /// A null character disables the button and keeps the previous character. Only player-team
    /// buttons are clickable; enemy buttons only display.
    /// </summary>
    public void SetBattleCharacter(BattleCharacter character)
    {
        if (character == null)
        {
            uiButton.isEnabled = false;
            return;
        }
        else
        {
            if (team == Const.Team.Player)
            {
                uiButton.isEnabled = true;
            }
            else
            {
                uiButton.isEnabled = false;
            }
        }

        if (character.IsDead)
        {
            ShowDeadCommander();
        }

        battleCharacter = character;

        // Removing before adding keeps the handler subscribed just once when the same character is
        // set again.
        battleCharacter.PropertyChanged -= new PropertyChangedEventHandler(BattleCharacterChanged);
        battleCharacter.PropertyChanged += new PropertyChangedEventHandler(BattleCharacterChanged);

        commander.UpdateUI(character, true);

        UpdateStats();
    }

    private void ShowDeadCommander()
    {
        commander.SetPortraitGrayLevel(1);
        commander.SetSpinningBackgroundActive(false);
        commander.affinityIcon.gameObject.SetActive(false);
        uiButton.isEnabled = false;
        commander.HideSkillReady();
    }

    /// <summary>
    /// Enemy buttons pass false, which also hides the skill-ready marker.
    /// </summary>
    private void ShowAliveCommander(bool buttonEnabled)
    {
        commander.SetPortraitGrayLevel(0);
        commander.SetSpinningBackgroundActive(true);
        commander.affinityIcon.gameObject.SetActive(true);
        uiButton.isEnabled = buttonEnabled;

        if (!buttonEnabled)
        {
            commander.HideSkillReady();
        }
    }

    public BattleCharacter GetBattleCharacter()
    {
        return battleCharacter;
    }

    public void SetActive(bool flag)
    {
        button.SetActive(flag);
    }

    /// <summary>
    /// Ignored when already selected or when no select callback is registered. The callback runs
    /// before Selected is set.
    /// </summary>
    void OnSelectClick(bool useSkill)
    {
        if (Selected || selectAction == null)
        {
            return;
        }

        selectAction(this, useSkill);
        SelectCharacter(useSkill);
    }

    void OnDeselectClick()
    {
        // The deselect predicate runs only if the earlier checks pass, because && stops at the
        // first false.
        if (Selected && button != null && onDeselectClick != null && onDeselectClick(this))
        {
            DeselectCharacter();
        }
    }

    public void SelectCharacter(bool useSkill)
    {
        if (Selected || button == null)
        {
            return;
        }

        Selected = true;
    }

    public void DeselectCharacter()
    {
        if (!Selected)
        {
            return;
        }

        Reset();
    }

    /// <summary>
    /// Hiding offsets the current position, while showing restores the stored original.
    /// </summary>
    public void Show(bool flag)
    {
        if (!flag)
        {
            if (team == Const.Team.Player)
            {
                button.transform.localPosition -= buttonMoveOffset;
            }
            else
            {
                button.transform.localPosition += buttonMoveOffset;
            }
        }
        else
        {
            button.transform.localPosition = origPosition;
        }
    }

    /// <summary>
    /// HPCurrent redraws the portrait state and HP, SkillCooldown redraws the cooldown, and Buffs
    /// redraws the buff icons. Stats are recomputed on every notification.
    /// </summary>
    void BattleCharacterChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == "HPCurrent")
        {
            if (battleCharacter.IsDead)
            {
                ShowDeadCommander();
            }
            else
            {
                if (team == Const.Team.Player)
                {
                    ShowAliveCommander(true);
                }
                else
                {
                    ShowAliveCommander(false);
                }
            }
            StartCoroutine(commander.UpdateHP(battleCharacter));
        }
        else if (e.PropertyName == "SkillCooldown")
        {
            StartCoroutine(commander.UpdateSkillCooldown(battleCharacter, true));
        }
        else if (e.PropertyName == "Buffs")
        {
            StartCoroutine(commander.UpdateBuffIcons(battleCharacter));
        }

        UpdateStats();
    }

    /// <summary>
    /// Expands each battle buff into its effects, stacks them, and reads one boost fraction per
    /// stat. Needs battleCharacter, which SetBattleCharacter stores before calling this.
    /// </summary>
    void UpdateStats()
    {
        // Get all buffs as BuffEffects
        var buffEffects = new List<BuffEffectWrapper>();
        foreach (var buff in battleCharacter.battleBuffs)
        {
            buffEffects.AddRange(ThriftMasterData.StageBuff.GetBuffEffects(buff.buffId, buff.value));
        }
        var stackedEffects = BuffEffectWrapper.StackEffects(buffEffects);

        // Get stat boosts
        float atkBoost = BuffEffectWrapper.GetStatsBoost(stackedEffects, Const.Stats.Attack);
        float defBoost = BuffEffectWrapper.GetStatsBoost(stackedEffects, Const.Stats.Defense);
        float wisBoost = BuffEffectWrapper.GetStatsBoost(stackedEffects, Const.Stats.Wisdom);

        // Update display stats
        if (attackLabel != null)
        {
            SetLabelWithBoost(attackLabel, battleCharacter.attack, atkBoost);
        }
        if (defenseLabel != null)
        {
            SetLabelWithBoost(defenseLabel, battleCharacter.defense, defBoost);
        }
        if (wisdomLabel != null)
        {
            SetLabelWithBoost(wisdomLabel, battleCharacter.wisdom, wisBoost);
        }
        if (skillNameLabel != null)
        {
            skillNameLabel.text = ModelManager.Instance.Get<ThriftMasterData.MasterData>().ActiveSkill[battleCharacter.Character.ActiveSkillId].Name;
        }
        if (skillModIcon != null)
        {
            var character = battleCharacter.Character;
            // "Attack" and "Wisdom" each pick an icon; any other value clears the sprite.
            if (character.SkillStat == "Attack")
            {
                skillModIcon.spriteName = "icn_atk";
            }
            else if (character.SkillStat == "Wisdom")
            {
                skillModIcon.spriteName = "icn_wis";
            }
            else
            {
                skillModIcon.spriteName = string.Empty;
            }
        }
    }

    void SetLabelWithBoost(UILabel label, int baseValue, float boost)
    {
        // Set text
        int displayValue = (int)(baseValue * (1 + boost));
        label.text = displayValue.ToString();

        // Set color
        if (label != null)
        {
            if (boost > 0) {
                label.color = Const.StatsBuffColor;
            }
            else if(boost < 0) {
                label.color = Const.StatsDebuffColor;
            }
            else {
                label.color = Const.StatsNormalColor;
            }
        }

    }

    /// <summary>
    /// When the tutorial blocks swipes, isSwipe is cleared so the following click is handled as a
    /// tap. A qualifying swipe notifies the tutorial and then selects with useSkill true.
    /// </summary>
    void TriggerSwipe(Vector3 swipe)
    {
        Trace.TraceInformation("Swipe Debugger TriggerSwipe ");

        if (!Singleton<TutorialController>.Instance.IsSwipeEnabled)
        {
            Trace.TraceInformation("Tutorial disabling swipe");

            isSwipe = false;
            return;
        }

        if (swipe.y >= yThreshold)
        {

            Singleton<TutorialController>.Instance.Swipe();
            isSwipe = true;
            OnSelectClick(true);
        }
        else
        {
            Trace.TraceInformation("Swipe Debugger swipe.y = " + swipe.y);
            Trace.TraceInformation("Swipe Debugger yThreshold = " + yThreshold);

            isSwipe = false;
        }

    }

}
