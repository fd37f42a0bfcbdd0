/*
 * Drives the on-screen view of one side's battle slot: a commander view plus a squad of soldiers
 * whose count tracks a BattleCharacter's remaining HP. AssignUnit binds a character, subscribes to
 * its PropertyChanged events and rebuilds the soldiers. UnassignUnit and Reset undo that binding
 * and move the unit off screen. Battle flow drives the unit through coroutines: MoveIn, Attack,
 * then TakeDamage, which calls PlayDeadAnimation when HP reaches zero to fly the unit out and
 * clear its soldiers. The isMoving flag is shared by MoveIn, MoveOut and FlyOut, and clicks are
 * ignored while it is set, while all floating texts go through one helper that spawns a DamageText
 * and waits for its animation.
 */
using ThriftMasterData;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System;
using BridaFen.MVP;

/// <summary>
/// Name:    BattleUnit
///
/// Purpose: This class represents a battle unit on one side
///					of the field. Each Battle Unit has a commander
///					and a group of soldiers.
///
/// </summary>
public class BattleUnit : MonoBehaviour, IBattleActor
{
    /// <summary>
    /// Length in seconds of the cut-in's entrance ease from P1 to P2.
    /// </summary>
    protected const float CHARACTER_APPEAR_DURATION = 0.5f;
    /// <summary>
    /// Length in seconds of the cut-in exit: both alpha fades and the move to P3 use it.
    /// </summary>
    protected const float CHARACTER_DISAPPEAR_DURATION = 0.5f;
    /// <summary>
    /// Frames each successive soldier group waits before animating; a soldier in group g starts
    /// after g * 2 frames.
    /// </summary>
    private const int SoldierAnimationStaggerFrames = 2;
    /// <summary>
    /// Upper bound on the group count used to compute soldiers per group in PlaySoldierAnimation;
    /// the resulting group index can still exceed it (see there).
    /// </summary>
    private const int DefaultGroups = 4;
    /// <summary>
    /// Duration in seconds of the MoveIn and MoveOut tweens.
    /// </summary>
    public const float unitMoveTime = 0.7f;
    /// <summary>
    /// Speed in local units per second for MoveObjectTo; MoveTowards moves at most this times the
    /// frame's deltaTime each frame.
    /// </summary>
    private const float soldierMovementSpeed = 300.0f;
    /// <summary>
    /// Largest shake offset along local z in TakeDamage, reached when a hit deals at least the
    /// target's full max HP.
    /// </summary>
    public const int maxBrunt = 200;

    private const string AffinityAdvantage = "Battle/Animation/AffinityUp";
    private const string AffinityDisadvantage = "Battle/Animation/AffinityDown";

    private const string CaptureFailedPath = "cutin/capture/capture_failed";
    private const string CaptureSuccessPath = "cutin/capture/capture_success";
    private const string CaptureParticlePath = "cutin/capture/capture_particle";
    private const string CaptureFailedAnimation = "capture_fail";
    private const string CaptureSuccessAnimation = "capture";
    private const string CaptureFailedState = "escaped";
    private const string CaptureSuccessState = "captured";

    private const string AffinityAdvantageAnimKey = "AffinityUpAnim";
    private const string AffinityDisadvantageAnimKey = "AffinityDownAnim";

    /// <summary>
    /// The set of Team such as player and enemy.
    /// </summary>
    public Const.Team team;

    /// <summary>
    /// The unit movement position
    /// </summary>
    public Vector3 unitMovement;

    /// <summary>
    /// The soldier movement position
    /// </summary>
    public Vector3 soldierMovement;

    /// <summary>
    /// Parent transform for spawned damage, miss, evade and immune texts.
    /// </summary>
    public GameObject damageTextParent;

    // Data containers
    public BattleCommanderComponent commander;
    public BattleSoldierProxy soldierProxy;

    public GameObject particleNode;
    public GameObject damageTextPrefab;

    public CharacterProxy fullCharacter;
    public Vector3 fullCharacterP0;
    public Vector3 fullCharacterP1;
    public Vector3 fullCharacterP2;
    public Vector3 fullCharacterP3;

    /// <summary>
    /// Slot index set by Init.
    /// </summary>
    public int Index { get; private set; }

    /// <summary>
    /// Set to -1 in Awake and UnassignUnit and to the given index by AssignUnit, so -1 means no
    /// character is bound.
    /// </summary>
    public int BattleCharacterIndex { get; set; }

    public bool IsMoving
    {
        get
        {
            return isMoving;
        }
    }

    public bool IsAssigned
    {
        get
        {
            return battleCharacter != null;
        }
    }

    public bool IsDead
    {
        get
        {
            // A unit with no bound character reports as dead, so callers treat empty slots like
            // defeated ones.
            return battleCharacter == null || battleCharacter.IsDead;
        }
    }

    public bool touchEnabled;

    /// <summary>
    /// Set by AssignUnit when the character enters ready to cast its active skill; callers read and
    /// overwrite it through IsUsingSkill and SetUseSkill.
    /// </summary>
    private bool useSkill;

    /// <summary>
    /// Callback invoked by OnClick and OnSelectorDeselect with this unit; a click does nothing
    /// until SetOnDeselect supplies it.
    /// </summary>
    private Action<BattleUnit> onDeselect;

    /// <summary>
    /// outPos is the off-screen rest position and inPos the on-field position; both are fixed in
    /// Awake.
    /// </summary>
    protected Vector3 outPos;
    protected Vector3 inPos;
    protected BattleCharacter battleCharacter;
    /// <summary>
    /// Soldier proxy positions captured in Awake; MoveSoldiersForward and MoveSoldiersBack move
    /// between these two.
    /// </summary>
    private Vector3 soldierOrigPos;
    private Vector3 soldierForwardPos;
    /// <summary>
    /// The single affinity animation instance currently shown; ShowAffinityAdvantage replaces it
    /// and HideAffinityAdvantage destroys it.
    /// </summary>
    private GameObject advantageAnimation;
    /// <summary>
    /// One wrapper per loaded soldier object; list order decides which soldiers are marked dead or
    /// hidden first as HP drops.
    /// </summary>
    private List<BattleSoldier> battleSoldiers = new List<BattleSoldier>();

    /// <summary>
    /// True while MoveIn, MoveOut or FlyOut is tweening; OnClick ignores taps while it is set.
    /// </summary>
    protected bool isMoving;

    public Const.Team GetTeam()
    {
        return team;
    }

    /// <summary>
    /// Calculate positions.
    /// </summary>
    void Awake()
    {
        // Positions are read from the scene layout at startup, so unitMovement and soldierMovement
        // are offsets from where the unit and its soldiers were placed, e.g. outPos (0,0,0) with
        // unitMovement (200,0,0) gives inPos (200,0,0).
        outPos = gameObject.transform.localPosition;
        inPos = outPos + unitMovement;
        soldierOrigPos = soldierProxy.transform.localPosition;
        soldierForwardPos = soldierOrigPos + soldierMovement;

        // Starts unassigned; AssignUnit overwrites this.
        BattleCharacterIndex = -1;
    }

    /// <summary>
    /// Sets the Index.
    /// Support being interactable
    /// </summary>
    public void Init(int index, bool touchEnabled)
    {
        Index = index;
        this.touchEnabled = touchEnabled;
    }

    public void OnClick()
    {
        // A tap deselects only when a callback is registered, touch is enabled for this unit, the
        // unit is not mid-move and the bound character is not in auto mode as reported by IsAuto.
        if (onDeselect != null && touchEnabled && !isMoving && !IsAuto)
        {
            if (battleCharacter != null)
            {
                // The bound character is told first, then the callback runs; with no bound
                // character only the callback fires.
                battleCharacter.TriggerUnitDeselect();
            }
            onDeselect(this);
        }
    }

    private bool IsAuto
    {
        get
        {
            // A bound character with HasRage set counts as auto; an empty slot never does.
            return battleCharacter != null && battleCharacter.HasRage;
        }
    }

    public void SetOnDeselect(Action<BattleUnit> cb)
    {
        onDeselect = cb;
    }

    /// <summary>
    /// Resets the Unit by Unassigning it and removing it from
    /// the screen.
    /// </summary>
    public void Reset(Action callback = null)
    {
        // MoveOut runs only if a character was bound, so the callback is invoked only in that
        // case. The coroutine yields at its tween, so UnassignUnit below runs before the unit has
        // left the screen.
        if (IsAssigned)
        {
            StartCoroutine(MoveOut(callback));
        }
        UnassignUnit();
    }

    /// <summary>
    /// Assigns the battle character that this Battle Unit represent. Also copies
    /// some values from the given character into its own.
    /// </summary>
    /// <param name="battleCharacter">The battle character to assign. Should never be null.</param>
    public void AssignUnit(BattleCharacter battleCharacter, int characterIndex, bool shouldUseSkill = false)
    {
        // SetBattleCharacter must run first: it stores the character, hooks its events and builds
        // the soldiers that the later steps and commander particles act on.
        SetBattleCharacter(battleCharacter);
        battleCharacter.SetAssignedUnit(this);

        BattleCharacterIndex = characterIndex;

        // The skill-ready path needs cooldown exactly zero and an active skill id above zero; any
        // other case clears useSkill so a stale flag from an earlier assignment cannot carry over.
        if (battleCharacter.SkillCooldown == 0 && battleCharacter.Character.ActiveSkillId > 0)
        {
            // Even when a cast is requested, a silenced character cannot use its skill, e.g.
            // shouldUseSkill true and IsSilenced true gives useSkill false and no charge effects.
            useSkill = shouldUseSkill && !battleCharacter.IsSilenced;
            if (useSkill)
            {
                // Rush on to quick manual
                ActiveSkill skill = ActiveSkill.GetActiveSkill(battleCharacter.Character.ActiveSkillId);
                SoundManager.Instance.PlaySoundEffect(SoundManager.SoundEffect.BattleSkillSelect);
                commander.PlayChargeParticle(skill.TriggerType);
                // Skills whose trigger type is Merge also show the quick strike sign;
                // UnassignUnit, CommanderUseSkill and silencing hide it again.
                bool combo = skill.TriggerType == (int)Const.TriggerType.Merge;
                if (combo)
                {
                    commander.ShowQuickStrikeSign(true);
                }
            }
        }
        else
        {
            useSkill = false;
        }

        // Passive Merge sign
        if (battleCharacter.Character.PassiveSkill && !battleCharacter.IsSilenced
            && !battleCharacter.IsDisabled)
        {
            // Shown whenever the character has a passive skill and is neither silenced nor
            // disabled, regardless of the active skill state above.
            commander.PlayPassiveSkillParticle();
        }
    }

    /// <summary>
    /// Unassigns the unit from the character.
    /// </summary>
    public void UnassignUnit()
    {
        if (battleCharacter != null)
        {
            // Detaches both directions of the link and removes the event handler, so the old
            // character no longer drives this unit's UI.
            battleCharacter.SetAssignedUnit(null);
            battleCharacter.PropertyChanged -= BattleCharacterChanged;
        }
        battleCharacter = null;
        BattleCharacterIndex = -1;
        // The commander effects are cleared even when no character was bound, so the unit ends in
        // a neutral visual state either way.
        commander.StopChargeParticle();
        commander.StopPassiveSkillParticle();
        commander.ShowQuickStrikeSign(false);
    }

    public BattleCharacter GetBattleCharacter()
    {
        return battleCharacter;
    }

    public GameObject GetParticleNode()
    {
        return particleNode;
    }

    public bool IsUsingSkill()
    {
        return useSkill;
    }

    public void SetUseSkill(bool flag)
    {
        useSkill = flag;
    }

    public virtual IEnumerator Attack(ActiveSkill skill)
    {
        if (skill != null)
        {
            // A skill counts as active when its id equals the character's active skill id; any
            // other skill plays the non-active cast.
            bool isActiveSkill = battleCharacter.Character.ActiveSkillId == skill.Id;
            yield return StartCoroutine(CommanderUseSkill(isActiveSkill));
        }
        else
        {
            // Basic attacks play the soldier attack animation and wait half of the returned time,
            // i.e. 0.6 / 2 = 0.3 seconds.
            float secondsToWait = ProcessSoldierAttack();
            yield return new WaitForSeconds(secondsToWait / 2);
        }
    }

    public virtual IEnumerator MoveSoldiersForward()
    {
        yield return StartCoroutine(MoveSoldiersTo(soldierForwardPos));
    }

    public virtual IEnumerator MoveSoldiersBack()
    {
        yield return StartCoroutine(MoveSoldiersTo(soldierOrigPos));
    }

    /// <summary>
    /// Animates the damage from a single attack.
    /// </summary>
    /// <param name="attacker">The attacking unit.</param>
    /// <param name="hpChange">The change in hp.</param>
    public IEnumerator TakeDamage(
        BattleUnit attacker,
        HpChange hpChange,
        int damageValue,
        bool success,
        ActiveSkillEffectWrapper skillEffect = null,
        BattleActionEffect action = null)
    {
        // An empty slot plays nothing, and the HP update and death check are skipped too.
        if (battleCharacter == null) { yield break; }

        if (success)
        {
            if (damageValue > 0)
            {
                // Shake offset scales with damage relative to max HP using integer math, e.g. 50
                // damage on 1000 max HP gives 200 * 50 / 1000 = 10. Damage above max HP, or any
                // positive damage when hpMax is 0, uses the full 200 and never divides by zero.
                int brunt = damageValue <= battleCharacter.hpMax ? maxBrunt * damageValue / battleCharacter.hpMax : maxBrunt;

                Holoville.HOTween.TweenParms parms = new Holoville.HOTween.TweenParms();
                parms.Prop("localPosition", new Vector3(0, 0, brunt), true);
                // The shake is started but not awaited, so it plays alongside the rest of the
                // sequence.
                var tweener = Holoville.HOTween.HOTween.Shake(gameObject.transform, 0.3f, parms, .1f, .12f);
                StartCoroutine(tweener.WaitForCompletion());
            }

            // HP is written from hpChange before any text is shown, so the later death check uses
            // the new value.
            int updatedHP = UpdateBattleCharacterHP(hpChange, battleCharacter);

            // Update soldier health
            if (damageValue > 0)
            {
                ProcessSoldierDamage();
            }

            // Damage text is shown by default; with an action, ShouldShowDamageText can suppress a
            // bare zero so evade, immune, cooldown or buff feedback stands alone.
            bool showDamage = true;
            if (action != null)
            {
                showDamage = ShouldShowDamageText(action, damageValue);
                UpdateBuffs(action, battleCharacter);
                yield return StartCoroutine(ShowSkillSpecialAnims(action));
            }

            if (showDamage)
            {
                // The text color depends on the attacker's affinity; if the attacker has no bound
                // character the number is not shown at all.
                BattleCharacter attackerBattleChar = attacker.GetBattleCharacter();
                if (attackerBattleChar != null)
                {
                    yield return StartCoroutine(ShowDamageText(damageValue, BBUtils.GetAffinityAdvantage(attackerBattleChar.affinity, GetBattleCharacter().affinity)));
                }

            }

            // Extra immune texts are shown once per rejected buff, after the damage number.
            if (action != null && action.InvalidBuffsCount > 0)
            {
                yield return StartCoroutine(ShowImmuneText(action.InvalidBuffsCount));
            }

            // Death is decided from the HP just written, so zero or negative HP plays the death
            // sequence at the end of this hit.
            if (updatedHP <= 0)
            {
                yield return StartCoroutine(PlayDeadAnimation());
            }
        }
        else if (skillEffect != null)
        {
            // A failed action shows miss or fail text only when a skill effect is given; a failed
            // basic attack shows nothing.
            yield return StartCoroutine(ShowMissText(skillEffect));
        }
    }

    public static bool ShouldShowDamageText(BattleActionEffect action, int damage)
    {
        // Any nonzero damage, healing included, is shown. Zero damage is shown only when the
        // action carries no cooldown change, evade, immunity or buff change, e.g. a 0-damage evade
        // returns false.
        return damage != 0 || (
            action.cooldnDelta == 0
            && !action.evaded
            && !action.immune
            && action.battleBuffs == null
            && action.newBuff == null);
    }

    public static void UpdateBuffs(BattleActionEffect action, BattleCharacter battleCharacter)
    {
        // A new buff is added before the full buff list is applied, each call passing the action's
        // InvalidBuffs along.
        if (action.newBuff != null)
        {
            battleCharacter.AddBattleBuff(action.newBuff, action.InvalidBuffs);
        }
        if (action.battleBuffs != null)
        {
            battleCharacter.UpdateBattleBuffs(action.battleBuffs, action.InvalidBuffs);
        }
    }

    private IEnumerator ShowSkillSpecialAnims(BattleActionEffect action)
    {
        // Evade, immune and cooldown feedback play in this fixed order, each waiting for the
        // previous one; several can play for one action.
        if (action.evaded)
        {
            yield return StartCoroutine(ShowEvadeText());
        }
        if (action.immune)
        {
            yield return StartCoroutine(ShowImmuneText());
        }
        if (action.cooldnDelta != 0)
        {
            yield return StartCoroutine(PlaySkillCooldownChangeAnim(action.cooldnDelta));
        }
    }

    private IEnumerator PlaySkillCooldownChangeAnim(int cooldownDelta)
    {
        // Characters without an active skill ignore cooldown changes entirely.
        if (battleCharacter.Character.ActiveSkillId <= 0) { yield break; }

        // The new cooldown is clamped at zero, e.g. cooldown 1 with delta -3 becomes 0, and the
        // commander animation receives the clamped value.
        battleCharacter.SkillCooldown = Math.Max(cooldownDelta + battleCharacter.SkillCooldown, 0);
        if (cooldownDelta > 0)
        {
            yield return StartCoroutine(commander.PlaySkillCooldownInc(battleCharacter.SkillCooldown));
        }
        else if (cooldownDelta < 0)
        {
            yield return StartCoroutine(commander.PlaySkillCooldownDec(battleCharacter.SkillCooldown));
        }
    }

    public virtual IEnumerator ShowAffinityAdvantage(Const.AffinityAdvantage advantage)
    {
        GameObject prefab = null;
        string animKey = "default";

        // Only Strong and Weak load a prefab; any other value leaves it null, so nothing new is
        // shown and an earlier animation stays up.
        switch (advantage)
        {
            case Const.AffinityAdvantage.Strong:
                prefab = Resources.Load(AffinityAdvantage) as GameObject;
                animKey = AffinityAdvantageAnimKey;
                break;
            case Const.AffinityAdvantage.Weak:
                prefab = Resources.Load(AffinityDisadvantage) as GameObject;
                animKey = AffinityDisadvantageAnimKey;
                break;
        }

        if (prefab != null)
        {
            // Any earlier affinity animation is destroyed before the new one is created, so at
            // most one exists per unit.
            HideAffinityAdvantage();
            advantageAnimation = Instantiate(prefab);
            // Parenting under the commander's affinity icon and resetting scale and position
            // places the animation exactly on the icon.
            advantageAnimation.transform.SetParent(commander.GetAffinityIcon().transform);
            advantageAnimation.transform.localScale = Vector3.one;
            advantageAnimation.transform.localPosition = Vector3.zero;
            advantageAnimation.SetActive(true);

            Animator animator = advantageAnimation.GetComponentInChildren<Animator>();
            if (animator != null)
            {
                // A zero-length crossfade switches straight to the Strong or Weak state.
                animator.CrossFade(animKey, 0.0f);
            }
        }
        yield return null;
    }

    public void HideAffinityAdvantage()
    {
        if (advantageAnimation != null)
        {
            Destroy(advantageAnimation);
            advantageAnimation = null;
        }
    }

    public virtual IEnumerator ShowFullCharacter()
    {
        // Only characters flagged as RealCommander have a full-body cut-in; others skip it.
        if (!battleCharacter.Character.RealCommander) { yield break; }

        // The full character becomes visible while the commander view is hidden; the two fades
        // later reverse this.
        fullCharacter.Alpha = 1.0f;
        commander.Alpha = 0.0f;

        // Held at P0 for one frame before jumping to P1 and easing to P2. Both fades and the move
        // to P3 then run over the same half second, and Empty clears the proxy at the end.
        fullCharacter.transform.localPosition = fullCharacterP0;
        yield return null;

        fullCharacter.transform.localPosition = fullCharacterP1;
        fullCharacter.EnableParticles(true, true);

        Holoville.HOTween.TweenParms parms = new Holoville.HOTween.TweenParms();
        parms.Ease(Holoville.HOTween.EaseType.EaseOutCubic);
        parms.Prop("localPosition", fullCharacterP2);
        yield return StartCoroutine(Holoville.HOTween.HOTween.To(fullCharacter.transform, CHARACTER_APPEAR_DURATION, parms).WaitForCompletion());

        fullCharacter.EnableParticles(false);

        var colorParms = new Holoville.HOTween.TweenParms();
        colorParms.Prop("Alpha", 0.0f);
        // The two alpha tweens are not awaited; the move to P3 has the same duration, so waiting
        // on it covers them.
        Holoville.HOTween.HOTween.To(fullCharacter, CHARACTER_DISAPPEAR_DURATION, colorParms);
        var commanderParms = new Holoville.HOTween.TweenParms();
        commanderParms.Prop("Alpha", 1.0f);
        Holoville.HOTween.HOTween.To(commander, CHARACTER_DISAPPEAR_DURATION, commanderParms);

        parms = new Holoville.HOTween.TweenParms();
        parms.Prop("localPosition", fullCharacterP3);
        yield return StartCoroutine(Holoville.HOTween.HOTween.To(fullCharacter.transform, CHARACTER_DISAPPEAR_DURATION, parms).WaitForCompletion());

        fullCharacter.Empty();
    }

    private IEnumerator HideFullCharacter()
    {
        // Same exit as the end of ShowFullCharacter, used when a dying unit must clear a cut-in
        // that may still be showing.
        fullCharacter.EnableParticles(false);

        var colorParms = new Holoville.HOTween.TweenParms();
        colorParms.Prop("Alpha", 0.0f);
        Holoville.HOTween.HOTween.To(fullCharacter, CHARACTER_DISAPPEAR_DURATION, colorParms);
        var commanderParms = new Holoville.HOTween.TweenParms();
        commanderParms.Prop("Alpha", 1.0f);
        Holoville.HOTween.HOTween.To(commander, CHARACTER_DISAPPEAR_DURATION, commanderParms);

        var parms = new Holoville.HOTween.TweenParms();
        parms.Prop("localPosition", fullCharacterP3);
        yield return StartCoroutine(Holoville.HOTween.HOTween.To(fullCharacter.transform, CHARACTER_DISAPPEAR_DURATION, parms).WaitForCompletion());

        fullCharacter.Empty();
    }

    // Showing the Cut In when Capturing
    public IEnumerator PlayCaptureAnimation(bool success)
    {
        SoundManager.Instance.PlaySoundEffect(SoundManager.SoundEffect.BattleCapture);

        // The failed cut-in is the default and success switches both path and state name; the wait
        // uses the duration AnimationHandler reports for that state.
        string path = CaptureFailedPath;
        string animationName = CaptureFailedAnimation;
        if (success)
        {
            path = CaptureSuccessPath;
            animationName = CaptureSuccessAnimation;
        }

        GameObject commanderAnimation = commander.InstantiateAnimation(path);

        AnimationHandler handler = commanderAnimation.GetComponent<AnimationHandler>();

        float duration = handler.GetAnimationDuration(animationName);

        if (success)
        {
            // Success also spawns a particle that is removed after 1.5 seconds on its own,
            // independent of the cut-in's length.
            GameObject particle = commander.InstantiateAnimation(CaptureParticlePath);
            StartCoroutine(WaitAndDestroy(particle, 1.5f));
        }
        yield return new WaitForSeconds(duration);

        // The cut-in object is destroyed once its animation time has passed.
        Destroy(commanderAnimation);

        yield return null;
    }

    /// <summary>
    /// For testing purposes, this triggers MoveIn from the inspector. 
    /// Since we have to use a callback to MoveIn, this non-coroutine
    /// wrapper is required.
    /// </summary>
    [ContextMenu("Trigger MoveIn")]
    void SimpleMoveIn()
    {
        StartCoroutine(MoveIn());
    }

    public virtual IEnumerator MoveIn(Action callback = null)
    {
        // A second MoveIn while moving only logs a warning and then tweens anyway.
        if (isMoving)
        {
            Log.Warning(this, "Unit already moving in");
        }
        isMoving = true;

        // The tween and move sound are skipped when the unit already sits at inPos, but the
        // callback still runs.
        if (inPos != gameObject.transform.localPosition)
        {
            SoundManager.Instance.PlaySoundEffect(SoundManager.SoundEffect.BattleSoldierMove);

            Holoville.HOTween.TweenParms parms = new Holoville.HOTween.TweenParms();
            parms.Prop("localPosition", inPos);
            parms.Ease(Holoville.HOTween.EaseType.EaseOutQuint);

            Holoville.HOTween.Tweener tweener = Holoville.HOTween.HOTween.To(
                gameObject.transform, unitMoveTime, parms);
            yield return StartCoroutine(tweener.WaitForCompletion());
        }

        isMoving = false;

        if (callback != null)
        {
            callback();
        }
    }

    public IEnumerator MoveOut(Action callback = null)
    {
        // Unlike MoveIn, a MoveOut that arrives during another move waits for it to finish and
        // then only invokes the callback; this call neither moves the unit nor unloads its
        // soldiers.
        if (isMoving)
        {
            Log.Warning(this, "Unit already moving out ...");
            while (isMoving)
            {
                yield return null;
            }
            if (callback != null)
            {
                callback();
            }
            yield break;
        }
        isMoving = true;

        // The tween is skipped when the unit is already at outPos; soldiers are unloaded either
        // way.
        if (outPos != gameObject.transform.localPosition)
        {
            Holoville.HOTween.TweenParms parms = new Holoville.HOTween.TweenParms();
            parms.Prop("localPosition", outPos);
            parms.Ease(Holoville.HOTween.EaseType.EaseInCubic);

            Holoville.HOTween.Tweener tweener = Holoville.HOTween.HOTween.To(
                gameObject.transform, unitMoveTime, parms);
            yield return StartCoroutine(tweener.WaitForCompletion());
        }

        UnloadSoldiers();

        isMoving = false;

        if (callback != null)
        {
            callback();
        }
    }

    protected virtual void UnloadSoldiers()
    {
        soldierProxy.UnloadSoldiers();
        // Both the proxy's soldier objects and the wrapper list are cleared, so the next
        // assignment starts from an empty squad.
        battleSoldiers.Clear();
    }

    public virtual IEnumerator PlayDeadAnimation()
    {
        SoundManager.Instance.PlaySoundEffect(SoundManager.SoundEffect.BattleDeath);

        // Particle children are removed first so effects do not remain on a defeated unit.
        BBUtils.DestroyAllChildren(particleNode);

        // The cut-in exit is started without waiting so it overlaps the commander death animation;
        // the fly-out runs after that, and the commander UI is reset last.
        StartCoroutine(HideFullCharacter());
        yield return StartCoroutine(commander.PlayDeadAnimation());
        yield return StartCoroutine(FlyOut());

        commander.ResetUI();
    }

    public virtual void SetSoldiersActive(float hpPercentage)
    {
        // Soldiers with index up to ceil(count * hp) - 1 are shown, e.g. 10 soldiers at 0.35 HP
        // gives ceil(3.5) - 1 = 3, so soldiers 0 to 3 stay visible; 0 HP gives -1 and hides all.
        int lastActiveSoldierIndex = Mathf.CeilToInt(battleSoldiers.Count * hpPercentage) - 1;
        int i = 0;
        foreach (BattleSoldier soldier in battleSoldiers)
        {
            soldier.SetActive(i <= lastActiveSoldierIndex);
            i++;
        }
    }

    protected IEnumerator CommanderUseSkill(bool isActiveSkill)
    {
        yield return StartCoroutine(commander.PlayCastParticle(isActiveSkill));
        // The quick strike sign is hidden only after the cast particle finishes.
        commander.ShowQuickStrikeSign(false);
    }

    /// <summary>
    /// Updates the battle character HP.
    /// </summary>
    /// <param name="hpChange">The HP change holding the new absolute HP.</param>
    /// <param name="battleCharacter">The battle character.</param>
    public static int UpdateBattleCharacterHP(HpChange hpChange, BattleCharacter battleCharacter)
    {
        // HP is set absolutely from toAbs rather than by applying a delta; the value read back is
        // returned.
        battleCharacter.HPCurrent = hpChange.toAbs;
        return battleCharacter.HPCurrent;
    }

    protected virtual void SetBattleCharacter(BattleCharacter character)
    {
        battleCharacter = character;
        // Removing before adding keeps a single subscription if the same character is bound again
        // without being unbound.
        battleCharacter.PropertyChanged -= BattleCharacterChanged;
        battleCharacter.PropertyChanged += BattleCharacterChanged;
        commander.UpdateUI(character);

        // The squad is rebuilt for this character, then dead marks and visibility follow its HP
        // fraction, and only soldiers left alive start idling.
        float hpPercentage = battleCharacter.HpPercentage;

        SetSoldiers();
        SetSoldierRemaining(hpPercentage);
        SetSoldiersActive(hpPercentage);
        PlaySoldierAnimation(GetAliveSoldiers(), BattleSoldier.Animation.idle);

        if (battleCharacter.Character.RealCommander)
        {
            // The cut-in proxy is reassigned and moved to P0 only when the character id differs,
            // so rebinding the same commander keeps its state.
            if (fullCharacter.CharacterId != battleCharacter.characterId)
            {
                fullCharacter.CharacterId = battleCharacter.characterId;
                fullCharacter.transform.localPosition = fullCharacterP0;
            }
            Reporting.RecordBattleCharacterSelectBreadcrumbs(battleCharacter.characterId);
        }
    }

    /// <summary>
    /// Animates the damage text.
    /// </summary>
    protected IEnumerator ShowDamageText(int damage, Const.AffinityAdvantage advantage)
    {
        // Negative damage is healing and shows its absolute value in the healing color; zero shows
        // "0" in the same-affinity color; positive damage picks its color from the affinity
        // advantage.
        Color color = Const.AffinitySameColor;
        string textToShow = damage.ToString();
        if (damage < 0)
        {
            color = Const.HealingColor;
            textToShow = (-damage).ToString();
        }
        else if (damage > 0)
        {
            switch (advantage)
            {
                case Const.AffinityAdvantage.Normal:
                    color = Const.AffinitySameColor;
                    break;
                case Const.AffinityAdvantage.Strong:
                    color = Const.AffinityStrongColor;
                    break;
                case Const.AffinityAdvantage.Weak:
                    color = Const.AffinityWeakColor;
                    break;
            }
        }

        yield return StartCoroutine(ShowTextOnChar(textToShow, color));
    }

    public IEnumerator ShowDisabledAnimation()
    {
        yield return StartCoroutine(ShowTextOnChar(BBLocalization.Get("battle_disabled"), Const.DisabledColor));
    }

    public IEnumerator ShowMissText(ActiveSkillEffectWrapper skillEffect)
    {
        // Failed buff effects say fail and other effects say miss; both use the miss color.
        string text = skillEffect.IsBuffEffect ? BBLocalization.Get("battle_skill_fail")
                : BBLocalization.Get("battle_skill_miss");
        yield return StartCoroutine(ShowTextOnChar(text, Const.MissColor));
    }

    private IEnumerator ShowEvadeText()
    {
        String text = BBLocalization.Get("battle_evade");
        yield return StartCoroutine(ShowTextOnChar(text, Const.EvadeColor));
    }

    private IEnumerator ShowImmuneText(int count = 1)
    {
        String text = BBLocalization.Get("battle_skill_immune");
        // Each immune text waits for the previous one to finish, so count texts play one after
        // another.
        for (int i = 0; i < count; i++)
        {
            yield return StartCoroutine(ShowTextOnChar(text, Const.EvadeColor));
        }
    }

    private IEnumerator ShowTextOnChar(string text, Color color)
    {
        DamageText dmgTxt = InstantiateText(text, color);
        yield return StartCoroutine(dmgTxt.AnimateMovement());
    }

    private DamageText InstantiateText(string text, Color color)
    {
        // Each text is a fresh instance under damageTextParent with scale and position reset, so
        // every text starts from the same origin.
        GameObject textObject = Instantiate(damageTextPrefab) as GameObject;
        textObject.transform.SetParent(damageTextParent.transform);
        textObject.transform.localScale = Vector3.one;
        textObject.transform.localPosition = Vector3.zero;
        textObject.SetActive(true);

        DamageText dmgTxt = textObject.transform.GetComponent<DamageText>();
        dmgTxt.SetTextWithColor(text, color);
        return dmgTxt;
    }

    private IEnumerator MoveObjectTo(GameObject obj, Vector3 target, float speed)
    {
        // MoveTowards lands exactly on the target once within one step, so the loop ends when the
        // object reaches it.
        while (obj.transform.localPosition != target)
        {
            obj.transform.localPosition = Vector3.MoveTowards(obj.transform.localPosition, target, speed * Time.deltaTime);
            yield return null;
        }
    }

    protected virtual IEnumerator MoveSoldiersTo(Vector3 target)
    {
        yield return StartCoroutine(MoveObjectTo(soldierProxy.gameObject, target, soldierMovementSpeed));
    }

    /// <summary>
    /// Processes the soldier attack. Sideffect: plays all soldier animations.
    /// </summary>
    private float ProcessSoldierAttack()
    {
        PlaySoldierAnimation(GetAliveSoldiers(), BattleSoldier.Animation.attack);
        // The fixed 0.6 seconds is the time callers use for the attack animation; Attack waits
        // half of it.
        return 0.6f;
    }

    /// <summary>
    /// Processes the soldier damage. Sideffect: plays all soldier animations.
    /// </summary>
    protected virtual float ProcessSoldierDamage()
    {
        // Only soldiers still alive play the hit animation; dead marks are then updated from the
        // new HP, so soldiers lost to this hit have already played it.
        PlaySoldierAnimation(GetAliveSoldiers(), BattleSoldier.Animation.damage);

        float hpPercentage = battleCharacter.HpPercentage;
        SetSoldierRemaining(hpPercentage);

        return 0.6f;
    }

    private List<BattleSoldier> GetAliveSoldiers()
    {
        // A new list is built so PlaySoldierAnimation can shuffle it without reordering
        // battleSoldiers, whose order decides which soldiers die first.
        List<BattleSoldier> aliveSoldiers = new List<BattleSoldier>();
        foreach (BattleSoldier soldier in battleSoldiers)
        {
            if (!soldier.IsDead())
            {
                aliveSoldiers.Add(soldier);
            }
        }
        return aliveSoldiers;
    }

    protected virtual void PlaySoldierAnimation(
        List<BattleSoldier> soldierList, BattleSoldier.Animation soldierAnimation)
    {
        // Shuffling randomizes which soldiers fall into each stagger group.
        BBUtils.ShuffleList<BattleSoldier>(soldierList);

        int numSoldiers = soldierList.Count;
        if (numSoldiers <= 0)
        {
            return;
        }

        // Soldiers per group uses integer division, so the group index can pass the group count,
        // e.g. 10 soldiers give 4 groups, 2 per group and group indices 0 to 4, with delays of 0,
        // 2, 4, 6 and 8 frames.
        int numGroups = Mathf.Min(DefaultGroups, numSoldiers);
        int soldiersPerGroup = numSoldiers / numGroups;

        if (soldierAnimation == BattleSoldier.Animation.damage)
        {
            SoundManager.Instance.PlaySoundEffect(SoundManager.SoundEffect.BattleSoldierDamaged);
        }

        for (int i = 0; i < numSoldiers; i++)
        {
            int groupN = i / soldiersPerGroup;
            StartCoroutine(StaggerSoldierAnimation(soldierList[i], soldierAnimation, groupN * SoldierAnimationStaggerFrames));
        }
    }

    private IEnumerator StaggerSoldierAnimation(BattleSoldier soldier, BattleSoldier.Animation soldierAnimation, int staggerFrames)
    {
        for (int i = 0; i < staggerFrames; ++i)
        {
            // Each yield waits one frame; with a stagger of 0, DoAnimation runs as soon as the
            // coroutine is started.
            yield return 0;
        }
        soldier.DoAnimation(soldierAnimation);
    }


    /// <summary>
    /// Sets the soldier remaining given the percentage of HP that remains.
    /// </summary>
    protected virtual void SetSoldierRemaining(float hpPercentage)
    {
        // Same cutoff as SetSoldiersActive, e.g. 8 soldiers at 0.5 HP gives ceil(4) - 1 = 3, so
        // soldiers 4 to 7 are marked dead.
        int lastActiveSoldierIndex = Mathf.CeilToInt(battleSoldiers.Count * hpPercentage) - 1;
        int i = 0;
        foreach (BattleSoldier soldier in battleSoldiers)
        {
            soldier.SetDead(i > lastActiveSoldierIndex);
            i++;
        }
    }

    /// <summary>
    /// When unit dies
    /// </summary>
    protected virtual IEnumerator FlyOut(Holoville.HOTween.Core.TweenDelegate.TweenCallback callback = null)
    {
        // Marks the unit as moving so taps are ignored during the fly-out.
        isMoving = true;

        var parms = new Holoville.HOTween.TweenParms();
        parms.Prop("localPosition", outPos);
        parms.Ease(Holoville.HOTween.EaseType.EaseOutCirc);
        
        if (callback != null)
        {
            parms.OnComplete(callback);
        }
        
        // The 0 here is strictly out of laziness, to get the callback to fire.
        yield return StartCoroutine(Holoville.HOTween.HOTween.To(gameObject.transform, 0, parms).WaitForCompletion());

        // Soldiers are removed after the unit snaps to outPos, the same cleanup MoveOut performs
        // through UnloadSoldiers.
        soldierProxy.UnloadSoldiers();
        battleSoldiers.Clear();

        isMoving = false;
    }

    /// <summary>
    /// Sets the soldiers given the appearance info
    /// </summary>
    protected virtual void SetSoldiers()
    {
        // The load callback replaces the wrapper list with one BattleSoldier per returned object;
        // a null result leaves it empty.
        soldierProxy.LoadSoldiers(GetSoldierAssetPath(), team, (List<GameObject> soldiers) =>
		{
			battleSoldiers.Clear();
			if(soldiers != null)
			{
				foreach (var soldier in soldiers)
				{
					battleSoldiers.Add(new BattleSoldier(soldier));
				}
			}
		});
    }

    private string GetSoldierAssetPath()
    {
        return AssetPath.GetSoldierAssetPath(battleCharacter, team);
    }

    protected void BattleCharacterChanged(object sender, PropertyChangedEventArgs e)
    {
        // HP changes refresh the commander's HP display through a coroutine that is not awaited.
        if (e.PropertyName == "HPCurrent")
        {
            StartCoroutine(commander.UpdateHP(battleCharacter));
        }
        else if (e.PropertyName == "SkillCooldown")
        {
            // When cooldown reaches zero, only unsilenced enemy units start the charge effects
            // here; player units get them in AssignUnit when a cast is requested. The cooldown
            // display updates for either team.
            if (battleCharacter.SkillCooldown == 0 && battleCharacter.Character.ActiveSkillId > 0 &&
                (team == Const.Team.Enemy && !battleCharacter.IsSilenced))
            {
                // This kicks off the Ready message and charging particles
                ThriftMasterData.ActiveSkill skill = ThriftMasterData.ActiveSkill.GetActiveSkill(battleCharacter.Character.ActiveSkillId);
                commander.PlayChargeParticle(skill.TriggerType);
                bool combo = skill.TriggerType == (int)Const.TriggerType.Merge;
                if (combo)
                {
                    commander.ShowQuickStrikeSign(true);
                }
            }
            commander.UpdateSkillCooldown(battleCharacter);
        }
        else if (e.PropertyName == "Buffs")
        {
            // Silence or disable stops the passive particle; silence also stops the active skill
            // charge and the quick strike sign. Buff icons refresh in every case.
            if (battleCharacter.IsSilenced || battleCharacter.IsDisabled)
            {
                commander.StopPassiveSkillParticle();
                if (battleCharacter.IsSilenced)
                {
                    commander.StopChargeParticle();
                    commander.ShowQuickStrikeSign(false);
                }
            }
            commander.UpdateBuffIcons(battleCharacter);
        }
    }

    /// <summary>
    /// Destroys obj after wait seconds, running apart from the coroutine that started it.
    /// </summary>
    private IEnumerator WaitAndDestroy(GameObject obj, float wait)
    {
        yield return new WaitForSeconds(wait);
        Destroy(obj);
    }

    private GameObject LoadPrefab(string path)
    {
        return Resources.Load(path) as GameObject;
    }

    /// <summary>
    /// Hook into the selector's "Deselect" event.
    /// </summary>
    public void OnSelectorDeselect()
    {
        // Unlike OnClick, this runs the callback without checking touch, movement or auto state
        // and without notifying the bound character.
        if (onDeselect != null)
        {
            onDeselect(this);
        }
    }
}
