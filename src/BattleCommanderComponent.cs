/*
 * Drives the battle portrait of one commander: the HP bar and number, the skill-cooldown counter,
 * the buff, race and affinity icons, the halo, and particle effects spawned from Resources prefabs
 * under particleNode. UpdateUI is the full refresh from a BattleCharacter. It starts the portrait
 * thumbnail load and takes the portrait material in the load callback, and alpha, gray scale and
 * the spinning background do nothing until that material exists. HP changes come through UpdateHP,
 * which animates the bar and the text together, and HP reaching zero switches to the dead look.
 * Spawned charge, passive and skill-ready instances are kept in fields so the matching Stop or
 * Hide method can destroy them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Holoville.HOTween;
using System;
using ThriftMasterData;

public class BattleCommanderComponent : MonoBehaviour
{
    /// <summary>
    /// Seconds that the cooldown increase or decrease indicator stays visible.
    /// </summary>
    private const float skillCooldownShowTime = 1.5f;

    [SerializeField]
    private SliderWrapper hpBar;
    [SerializeField]
    protected Text hpText;
    [SerializeField]
    private Image halo;
    [SerializeField]
    private ItemThumbnail commanderFace;
    [SerializeField]
    private Image affinityIcon;
    [SerializeField]
    private Image raceIcon;
    [SerializeField]
    private Image affinityPortraitIcon;
    [SerializeField]
    private SkillCounterController skillCounterController;
    [SerializeField]
    private BuffIconComponent buffIcons;
    [SerializeField]
    private GameObject particleNode;
    [SerializeField]
    private GameObject skillReady;
    [SerializeField]
    private GameObject quickStrikeSign;
    [SerializeField]
    private GameObject skillCooldownInc;
    [SerializeField]
    private GameObject skillCooldownDec;
    [SerializeField]
    private GameObject passiveSkillGameObject;
    [SerializeField]
    private CommanderStatsMultiplierIcon statsMultiplier;

    /// <summary>
    /// The next three fields hold spawned instances so they can be destroyed later; each is null
    /// when nothing is showing.
    /// </summary>
    private GameObject chargeParticle;
    private GameObject passiveSkillParticle;
    private GameObject skillReadyAnimation;
    /// <summary>
    /// Halo scale and color captured in Awake, used by ResetUI, PlayDeadAnimation and
    /// ResetHaloColor.
    /// </summary>
    private Vector3 origPortraitScale;
    /// <summary>
    /// Shader speeds read from the portrait material when it loads, restored when the commander is
    /// shown alive again.
    /// </summary>
    private float origScaleSpeed;
    private float origRotationSpeed;
    private Color haloColor;
    private int _displayHp;
    /// <summary>
    /// Null until the thumbnail load callback set in UpdateUI runs.
    /// </summary>
    private Material portraitMaterial;

    /// <summary>
    /// Raised by ShowSkillReady, before its visuals are created.
    /// </summary>
    public event Action OnShowSkillReady;

    /// <summary>
    /// Raised by every HideSkillReady call, which includes each UpdateSkillCooldown that does not
    /// show the ready state.
    /// </summary>
    public event Action OnHideSkillReady;

    #region Life Cycle
    void Awake()
    {
        // Captured before any dead animation can shrink the halo, so ResetUI can restore it.
        origPortraitScale = halo.transform.localScale;
        haloColor = halo.color;
        ResetPortrait();
    }

    #endregion

    public void ResetPortrait()
    {
        this.commanderFace.LoadDefaultThumbnailForObject(Const.ProductType.Character,
                                                         Const.CharacterAssetType.BattleCommander);
    }

    #region View
    /// <summary>
    /// Reads and writes the shader's "_Alpha" on the portrait. It reads 0 and ignores writes until
    /// the portrait material is loaded. A write also applies the same alpha to the halo.
    /// </summary>
    public float Alpha
    {
        get
        {
            if (portraitMaterial == null)
            {
                return 0;
            }

            return portraitMaterial != null ? portraitMaterial.GetFloat("_Alpha") : 1;
        }
        set
        {
            if (portraitMaterial != null)
            {
                portraitMaterial.SetFloat("_Alpha", value);
                BBUtils.SetImageAlpha(halo, value);
            }
        }
    }

    public void UpdateUI(BattleCharacter character, bool showSkillReady = false)
    {
        UpdateSkillCooldown(character, showSkillReady);

        CharacterStatsBase.SetAffinityIcon(affinityIcon, character.affinity);

        // The callback is assigned before LoadThumbnail so that it is in place when the load
        // finishes. It calls SetHP again because the first SetHP call below runs while
        // portraitMaterial may still be null, and in that case the gray-scale and spinning changes
        // for a dead commander do nothing.
        commanderFace.OnCompleteCb = (objectType, imageObject) => {
            RawImage rawImage = ItemThumbnail.GetRawImageFromItemThumbnail(objectType, imageObject);
            if (rawImage != null) {
                portraitMaterial = rawImage.material;
                this.origScaleSpeed = portraitMaterial.GetFloat("_scaleSpeed");
                this.origRotationSpeed = portraitMaterial.GetFloat("_rotationSpeed");
                SetHP(character);
            }
        };

        // Raid bosses load their portrait from the RaidBoss image category.
        if (character.IsRaidBoss)
        {
            commanderFace.LoadThumbnail(Const.ImageCategory.RaidBoss, Const.ProductType.Character, character.characterId, Const.CharacterAssetType.BattleCommander);
        }
        else
        {
            commanderFace.LoadThumbnail(Const.ProductType.Character, character.characterId, Const.CharacterAssetType.BattleCommander);
        }
            
        buffIcons.UpdateBuffs(character);
        SetHP(character);

        if (raceIcon != null)
        {
            CharacterStatsBase.SetRaceIcon(raceIcon, (Const.Race)character.Character.Race, null);
        }

        if (affinityPortraitIcon != null)
        {
            CharacterStatsBase.SetAffinityIcon(affinityPortraitIcon, character.affinity);
        }

        if (passiveSkillGameObject != null)
        {
            passiveSkillGameObject.SetActive(character.Character.PassiveSkill);
        }

        // The leader multiplier icon is always cleared here; SetStatsMultiplier(…, true) must be
        // called afterwards to show it.
        SetStatsMultiplier(character.Character, false);
    }

    /// <summary>
    /// Does nothing when no multiplier icon is assigned. Otherwise it builds CharacterStats for the
    /// character and sets its state to BATTLE_LEADER or NO_ICON before passing it to the icon.
    /// </summary>
    public void SetStatsMultiplier(Character character, bool showMultiplier)
    {
        if (statsMultiplier == null)
        {
            return;
        }

        CharacterStats stats = new CharacterStats(character);
        stats.SetStatsMultiplier(showMultiplier
                                 ? Const.CommanderStatsMultiplierState.BATTLE_LEADER
                                 : Const.CommanderStatsMultiplierState.NO_ICON);
        statsMultiplier.Init(stats);
    }

    public IEnumerator UpdateHP(BattleCharacter character)
    {
        // A dead character gets its cooldown display refreshed first, which hides the counter and
        // the ready state.
        if (character.HPCurrent <= 0) {
            UpdateSkillCooldown(character);
        }

        // The bar and the number both animate toward the new HP over 0.3 s. The number animation
        // switches to the dead look when the value reaches 0 or less.
        yield return this.StartCoroutineParallel(hpBar.AnimateValueChange(character.HPCurrent, .3f),
                                             AnimateHpValue(character.HPCurrent, .3f));
    }

    public void UpdateSkillCooldown(BattleCharacter character, bool showReadyAnimation = false)
    {
        // SkillSpeed serves as the counter's maximum for the fill ratio.
        skillCounterController.SetUp(character.SkillCooldown, character.Character.SkillSpeed);

        // hide cooldown counter for death / no skill characters
        skillCounterController.Show(!character.IsDead && character.Character.ActiveSkillId > 0);

        if (!character.IsDead)
        {
            // The ready effect needs three things: the character is alive, the cooldown is exactly
            // 0, and the caller asked for the animation. Every other case hides it.
            if (character.SkillCooldown == 0 && showReadyAnimation == true)
            {
                ShowSkillReady();
            }
            else
            {
                HideSkillReady();
            }
        }
        else
        {
            HideSkillReady();
        }
    }

    public void UpdateBuffIcons(BattleCharacter character)
    {
        buffIcons.UpdateBuffs(character);
    }

    public void PlayChargeParticle(int skillTriggerType)
    {
        // A key-value setting chooses between the two charge effect prefab sets. The quick-strike
        // trigger type below swaps to its own prefab within the chosen set.
        bool useAltChargeEffect = ThriftMasterData.KeyValue.GetBoolValue("battle_use_alt_charge_effect", false);
        string path = useAltChargeEffect ? "Battle/Energy/energy_charge_2" : "Battle/Energy/energy_charge";

        switch ((Const.BattleSkillTriggerType) skillTriggerType)
        {
            case Const.BattleSkillTriggerType.BATTLE_SKILL_TYPE_QUICK_STRIKE:
                path = useAltChargeEffect ? "Battle/Energy/quickstrike_energy_charge_2" : "Battle/Energy/quickstrike_energy_charge";
                break;
        }
        // Only the newest charge instance is kept, so StopChargeParticle can remove it.
        chargeParticle = InstantiateAnimation(path);
    }

    public void PlayPassiveSkillParticle()
    {
        string path = "Battle/Energy/passive_skill";
        passiveSkillParticle = InstantiateAnimation(path);
    }

    /// <summary>
    /// Removes the charge effect only for active skills and always removes the passive effect. It
    /// spawns the release effect untracked, then waits 0.6 s so callers can yield on it.
    /// </summary>
    public IEnumerator PlayCastParticle(bool isActiveSkill)
    {
        if (isActiveSkill)
        {
            StopChargeParticle();
        }

        StopPassiveSkillParticle();

        string path = "Battle/Energy/energy_release";
        InstantiateAnimation(path);

        yield return new WaitForSeconds(0.6f);
    }

    public void StopChargeParticle()
    {
        if (chargeParticle != null)
        {
            GameObject.Destroy(chargeParticle);
            chargeParticle = null;
        }
    }

    public void StopPassiveSkillParticle()
    {
        if (passiveSkillParticle != null)
        {
            GameObject.Destroy(passiveSkillParticle);
            passiveSkillParticle = null;
        }
    }

    public GameObject GetParticleNode()
    {
        return this.particleNode;
    }

    public GameObject GetAffinityIcon()
    {
        return this.affinityIcon.gameObject;
    }

    public void ShowSkillReady()
    {
        if (OnShowSkillReady != null)
        {
            OnShowSkillReady();
        }
        if (skillReady != null)
        {
            skillReady.SetActive(true);
        }

        // The instance is parented under the skill counter text rather than particleNode. It takes
        // the prefab's AnimationHandler position, so the prefab needs that component.
        GameObject prefab = Resources.Load("Battle/Energy/skill_ready") as GameObject;
        if (prefab != null)
        {
            // The instance is stored in skillReadyAnimation so that HideSkillReady can destroy it.
            skillReadyAnimation = GameObject.Instantiate(prefab);
            skillReadyAnimation.transform.SetParent(skillCounterController.skillCounter.transform);
            skillReadyAnimation.transform.localScale = Vector3.one;
            AnimationHandler handler = skillReadyAnimation.GetComponent<AnimationHandler>();
            skillReadyAnimation.transform.localPosition = handler.position;
            skillReadyAnimation.SetActive(true);
        }
    }

    public void HideSkillReady()
    {
        if (OnHideSkillReady != null)
        {
            OnHideSkillReady();
        }
        if (skillReady != null)
        {
            skillReady.SetActive(false);
        }
        if (skillReadyAnimation != null)
        {
            GameObject.Destroy(skillReadyAnimation);
            skillReadyAnimation = null;
        }
    }

    /// <summary>
    /// Undoes the dead state and the halo shrink from PlayDeadAnimation.
    /// </summary>
    public void ResetUI()
    {
        this.ShowDeadCommanderUI(false);
        this.halo.transform.localScale = this.origPortraitScale;
    }

    public IEnumerator PlayDeadAnimation()
    {
        this.SetUIEnable(false);

        TweenParms parms = new TweenParms();
        // Squashes the halo to zero width while doubling its original height over 0.2 s.
        Vector3 newScale = new Vector3(0f, origPortraitScale.y * 2f, 1f);
        parms.Prop("localScale", newScale);
        parms.Ease(EaseType.EaseOutCirc);

        yield return StartCoroutine(HOTween.To(halo.transform, 0.2f, parms).WaitForCompletion());
    }

    /// <summary>
    /// Loads the prefab from Resources, instantiates it under particleNode and activates it. It
    /// uses the AnimationHandler's local position and scale when the prefab has one, and otherwise
    /// zero position and unit scale.
    /// </summary>
    public GameObject InstantiateAnimation(string path)
    {
        GameObject prefab = Resources.Load(path) as GameObject;
        GameObject inst = GameObject.Instantiate(prefab);
        inst.transform.SetParent(particleNode.transform);

        Vector3 localPosition = Vector3.zero;
        Vector3 localScale = Vector3.one;

        AnimationHandler handler = inst.GetComponent<AnimationHandler>();
        if (handler != null)
        {
            localPosition = handler.position;
            localScale = handler.scale;
        }

        inst.transform.localPosition = localPosition;
        inst.transform.localScale = localScale;

        inst.SetActive(true);
        return inst;
    }

    public void SetHaloColor(Color color)
    {
        this.halo.color = color;
    }

    public void ResetHaloColor()
    {
        this.halo.color = this.haloColor;
    }

    public IEnumerator ShowRaceAndAffinityIcons(bool showRaceIcon, bool showAffinityIcon)
    {
        // The 0.6 s is split between the icons: with both, each shows for 0.3 s, and with one, it
        // shows for the full 0.6 s.
        float showDuration = showRaceIcon && showAffinityIcon ? .6f * 0.5f : .6f;

        if (showRaceIcon)
        {
            ShowRaceIcon(true);

            yield return new WaitForSeconds(showDuration);

            ShowRaceIcon(false);
        }

        if (showAffinityIcon)
        {
            ShowAffinityIcon(true);

            yield return new WaitForSeconds(showDuration);
            
            ShowAffinityIcon(false);
        }
    }

    public void ShowRaceIcon(bool show)
    {
        if (this.raceIcon != null)
        {
            this.raceIcon.gameObject.SetActive(show);
        }
    }

    public void ShowAffinityIcon(bool show)
    {
        if (this.affinityPortraitIcon != null)
        {
             this.affinityPortraitIcon.gameObject.SetActive(show);
        }
    }

    /// <summary>
    /// Unlike the race and affinity toggles, this one has no null check.
    /// </summary>
    public void ShowQuickStrikeSign(bool show)
    {
        this.quickStrikeSign.SetActive(show);
    }

    #endregion

    #region Internal
    /*
     * Set initial hp values
     */
    private void SetHP(BattleCharacter character)
    {
        // The bar spans 0 to hpMax and starts at the current HP. Assigning DisplayHp also updates
        // the text.
        this.hpBar.SetValues(0, character.hpMax, character.HPCurrent);
        this.DisplayHp = character.HPCurrent;

        if (character.HPCurrent <= 0)
        {
            this.ShowDeadCommanderUI(true);
        }
    }
    #endregion

    /// <summary>
    /// Virtual, so that subclasses can format the HP number differently.
    /// </summary>
    protected virtual void ShowHpValue(int displayHp)
    {
        hpText.text = string.Format("{0}", displayHp);
    }

    /// <summary>
    /// Starts from the value on screen, not from the character's earlier HP. Example: going from
    /// 100 to 40 with a duration of 0.3, at 0.15 s the ratio is 0.5, Lerp gives 70 and the floor
    /// gives 70. Mathf.Lerp clamps, so frame overshoot is harmless.
    /// </summary>
    public IEnumerator AnimateHpValue(int to, float duration)
    {
        int currentHp = DisplayHp;
        float timeElapsed = 0;

        while (timeElapsed < duration)
        {
            timeElapsed += Time.deltaTime;
            float ratio = Mathf.Clamp(timeElapsed / duration, 0f, 1f);
            DisplayHp = Mathf.FloorToInt(Mathf.Lerp(currentHp, to, ratio));
            yield return 0;
        }

        // Sets the exact target after the loop, because flooring or a non-positive duration can
        // leave it unreached.
        DisplayHp = to;

        if (to <= 0)
        {
            this.ShowDeadCommanderUI(true);
        }
    }

    /// <summary>
    /// Every assignment pushes the value to the text through ShowHpValue.
    /// </summary>
    private int DisplayHp
    {
        get { return _displayHp; }
        set
        {
            _displayHp = value;
            ShowHpValue(_displayHp);
        }
    }

    public void SetUIEnable(bool isEnabled)
    {
        hpText.gameObject.SetActive(isEnabled);
        this.hpBar.gameObject.SetActive(isEnabled);
        buffIcons.gameObject.SetActive(isEnabled);
        affinityIcon.gameObject.SetActive(isEnabled);
    }

    /// <summary>
    /// Dead means hidden HP, bar, buffs and affinity icon, a fully gray portrait and a stopped
    /// background spin. Alive reverses all three.
    /// </summary>
    private void ShowDeadCommanderUI(bool isDead)
    {
        this.SetUIEnable(!isDead);
        this.SetPortraitGrayLevel(isDead ? 1f : 0f);
        this.SetSpinningBackgroundActive(!isDead);
    }

    private void SetPortraitGrayLevel(float value)
    {
        if (this.portraitMaterial != null)
        {   
            this.portraitMaterial.SetFloat("_GrayScale", value);
        }
    }

    /// <summary>
    /// Alive restores the speeds captured at thumbnail load, and dead sets both to 0. It does
    /// nothing before the material exists.
    /// </summary>
    private void SetSpinningBackgroundActive(bool active)
    {
        if(this.portraitMaterial == null) {
            return;
        }

        if (active)
        {
            this.portraitMaterial.SetFloat("_scaleSpeed", this.origScaleSpeed);
            this.portraitMaterial.SetFloat("_rotationSpeed", this.origRotationSpeed);
        }
        else
        {
            this.portraitMaterial.SetFloat("_scaleSpeed", 0f);
            this.portraitMaterial.SetFloat("_rotationSpeed", 0f);
        }
    }

    public IEnumerator PlaySkillCooldownInc(int newCooldown)
    {
        skillCounterController.UpdateValue(newCooldown);
        // A cooldown increase also removes any charge effect that is showing.
        StopChargeParticle();
        yield return StartCoroutine(this.ActivateGameObjectForTime(this.skillCooldownInc, skillCooldownShowTime));
    }

    public IEnumerator PlaySkillCooldownDec(int newCooldown)
    {
        skillCounterController.UpdateValue(newCooldown);
        yield return StartCoroutine(this.ActivateGameObjectForTime(this.skillCooldownDec, skillCooldownShowTime));
    }

    /// <summary>
    /// A null object ends at once with no wait.
    /// </summary>
    private IEnumerator ActivateGameObjectForTime(GameObject g, float time)
    {
        if (g != null)
        {
            g.SetActive(true);
            yield return new WaitForSeconds(time);
            g.SetActive(false);
        }
    }

    /// <summary>
    /// Calling the methods on the serialized field, rather than on a copy, is what lets the current
    /// and max values persist between calls.
    /// </summary>
    [System.Serializable]
    public struct SkillCounterController
    {
        private int current;
        private int max;
        public Text skillCounter;
        [SerializeField]
        private Image skillCounterImage;
        [SerializeField]
        private Image skillCounterReadyImage;

        public void SetUp(int current, int max)
        {
            this.max = max;
            UpdateValue(current);
        }

        public void UpdateValue(int newValue)
        {
            this.current = newValue;
            skillCounter.text = current.ToString();
            if (skillCounterImage != null)
            {
                if (this.max > 0)
                {
                    // The fill shows progress toward ready. For example, with a max of 4 and a
                    // current of 1, the fill is (4-1)/4 = 0.75. A max of 0 or less shows it full.
                    skillCounterImage.fillAmount = (this.max - current) / (this.max * 1.0f);
                }
                else
                {
                    skillCounterImage.fillAmount = 1.0f;
                }
            }
            // At 0 the number is hidden and the ready image replaces it.
            if (current == 0)
            {
                skillCounter.enabled = false;
                if (skillCounterReadyImage != null)
                {
                    skillCounterReadyImage.gameObject.SetActive(true);                    
                }
            }
            else
            {
                skillCounter.enabled = true;
                if (skillCounterReadyImage != null)
                {
                    skillCounterReadyImage.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// The ready image appears only when the counter is shown and the current value is 0.
        /// </summary>
        public void Show(bool show)
        {
            skillCounter.enabled = show;
            if (skillCounterImage != null)
                skillCounterImage.enabled = show;
            if (skillCounterReadyImage != null)
                skillCounterReadyImage.gameObject.SetActive(show && current == 0);
        }
    }
}
