/*
 * Plays the on-screen animation for battle actions and post-battle effects. ProcessAnimation
 * resolves the acting unit, plays its disabled, normal or skill animation and an optional cut-in,
 * then hands each turn of effects to ProcessBattleTurn. ProcessBattleTurn starts one ProcessAttack
 * per effect. ProcessAttack either shows miss text on a non-field group or plays the skill and
 * effect particles through PlaySkillParticle before triggering the target's damage animation.
 * Prefabs come from Resources for normal attacks and from asset bundles for skills, delivered
 * through a callback. Init must run first, because the model, the selector lists and the cached
 * layer ids are all set there.
 */
using BridaFen.MVP;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ThriftMasterData;
using UnityEngine;
using BattleScene;

/// <summary>
/// View for Battle Scene
/// </summary>
public class BattleAnimationController : MonoBehaviour
{
    /// <summary>
    /// Resources paths for the normal-attack prefab, one per affinity. The melee path doubles as
    /// the fallback for any other affinity.
    /// </summary>
    private const string MeleeAttackPath = "Battle/Attack/melee_attack";
    private const string ArrowAttackPath = "Battle/Attack/arrow_attack";
    private const string SpearAttackPath = "Battle/Attack/spear_attack";
    /// <summary>
    /// Resources paths for the normal-attack hit effect, used when an effect id is 0.
    /// </summary>
    private const string MeleeBattleDamagePath = "Battle/Damage/melee_damage";
    private const string PierceBattleDamagePath = "Battle/Damage/pierce_damage";
    private const string SmashBattleDamagePath = "Battle/Damage/smash_damage";
    /// <summary>
    /// Fallback prefab, used when an asset bundle load succeeds but yields no instance.
    /// </summary>
    private const string DefaultSkillPath = "Battle/Attack/default";

    /// <summary>
    /// Parent for group particles on the enemy's field side. GetParticleNode picks it by the
    /// attacker's team.
    /// </summary>
    [SerializeField]
    private GameObject enemyGroupAnimationNode;

    /// <summary>
    /// Parent for enemy non-field particles and for the group-level miss text shown when no dead
    /// non-field commander is found.
    /// </summary>
    [SerializeField]
    private GameObject enemyGroupNonFieldAnimationNode;

    /// <summary>
    /// Enemy units. GetBattleUnitByTeamAndIndex searches them by BattleCharacterIndex and
    /// GetBattleUnitAssignedTo by character. UpdateBattleUnit can replace entries.
    /// </summary>
    [SerializeField]
    private BattleUnit[] enemyUnits;

    [SerializeField]
    private GameObject playerGroupAnimationNode;

    [SerializeField]
    private GameObject playerGroupNonFieldAnimationNode;

    [SerializeField]
    private BattleUnit[] playerUnits;

    /// <summary>
    /// This camera and the UI camera convert a particle's end position between the battle-field and
    /// UI layers in PlaySkillParticle.
    /// </summary>
    [SerializeField]
    private Camera battleFieldCamera;

    [SerializeField]
    private Camera uiCamera;

    /// <summary>
    /// Template cloned by InstantiateText for miss text.
    /// </summary>
    [SerializeField]
    private GameObject damageTextPrefab;

    /// <summary>
    /// Maps team enums to the team-name strings carried by actions and effects. Stays unset until
    /// Init.
    /// </summary>
    private BattleBaseModel battleModel;

    /// <summary>
    /// Commander selectors per team. They serve as the lookup fallback when no unit matches a deck
    /// index, and they also bound the valid index range.
    /// </summary>
    private List<BattleCommanderSelector> playerSelectors;

    private List<BattleCommanderSelector> opponentSelectors;

    /// <summary>
    /// These hold -1 until Init. NameToLayer also returns -1 for an unknown layer name, which no
    /// object's layer can equal.
    /// </summary>
    private int cachedBattleFieldLayer = -1;
    private int cachedUILayer = -1;

    /// <summary>
    /// Stores the model and selector lists and caches the two layer ids. All later methods depend
    /// on these values.
    /// </summary>
    public void Init(BattleBaseModel _battleModel, List<BattleCommanderSelector> _playerSelectors, List<BattleCommanderSelector> _opponentSelectors)
    {
        this.battleModel = _battleModel;
        this.playerSelectors = _playerSelectors;
        this.opponentSelectors = _opponentSelectors;

        cachedBattleFieldLayer = LayerMask.NameToLayer("BattleField");
        cachedUILayer = LayerMask.NameToLayer("UI");
    }

    /// <summary>
    /// Replaces the first entry equal to original in the team's unit array. Any team other than
    /// Player uses the enemy array, and nothing changes if original is absent.
    /// </summary>
    public void UpdateBattleUnit(Const.Team team, BattleUnit original, BattleUnit updated)
    {
        BattleUnit[] units = (team == Const.Team.Player) ? this.playerUnits : this.enemyUnits;
        for (int i = 0; i < units.Length; ++i)
        {
            if (units[i] == original)
            {
                units[i] = updated;
                break;
            }
        }
    }

    /// <summary>
    /// Runs one action to completion as a coroutine. It skips a missing or dead actor, otherwise
    /// plays the action's animation and its effect turns in order. It ends with a 0.4 s pause and
    /// moving the soldiers back. The caller supplies the cut-in coroutine factory.
    /// </summary>
    public IEnumerator ProcessAnimation(BattleAction action, Func<BattleCharacter, ActiveSkill, Const.Team, IEnumerator> getCutinCoroutine)
    {
        // Null when the action's skill id has no skill; the action is then treated as a normal
        // attack.
        ActiveSkill skill = ActiveSkill.GetActiveSkill(action.skillId);
        // The lookup can fall back to a selector, which this cast turns into null, so the whole
        // action is skipped unless a real BattleUnit matches.
        BattleUnit actor = this.GetBattleUnitByTeamAndIndex(action.actorTeam, action.index) as BattleUnit;

        if (actor == null || actor.IsDead)
        {
            yield break;
        }

        // The action type arrives as a string and is compared with the enum member's name.
        actor.SetUseSkill(action.action == BattleAction.BattleActionType.skill.ToString());

        bool isSkillAttack = skill != null;
        bool isAttackDisabled = action.action == BattleAction.BattleActionType.disable.ToString();

        List<ActiveSkillEffectWrapper> skillEffects = null;

        // A disabled actor only plays the disabled animation. It processes no effects but still
        // reaches the pause and move-back below.
        if (isAttackDisabled)
        {
            yield return StartCoroutine(actor.ShowDisabledAnimation());
        }
        else
        {
            // Only normal attacks step the soldiers forward. Skill attacks stay in place and may
            // play a cut-in instead.
            if (!isSkillAttack)
            {
                yield return StartCoroutine(actor.MoveSoldiersForward());
            }
            else
            {
                // Indexed by each effect's effectIndex in ProcessBattleTurn. The list stays null
                // for normal attacks.
                skillEffects = skill.GetSkillEffects();

                if (action.SkillNeedsCutin)
                {
                    IEnumerator coroutine = getCutinCoroutine(actor.GetBattleCharacter(), skill, actor.team);
                    yield return StartCoroutine(coroutine);
                }
            }

            if (skill != null)
            {
                // Reporting for skill lag
                Reporting.RecordBattleSkillUseBreadcrumbs(skill.Id);
            }

            // Receives null for a normal attack.
            yield return StartCoroutine(actor.Attack(skill));

            // Each element is one turn, an array of effects that play together.
            var battleTurns = action.effects;

            // for each turn
            for (int battleTurnsIndex = 0; battleTurnsIndex < battleTurns.Length; battleTurnsIndex++)
            {
                var battleTurnActions = battleTurns[battleTurnsIndex];
                // True only for the final turn. ProcessBattleTurn and ProcessAttack use it to
                // decide what to await and whether to add the inter-turn gap.
                bool lastAction = battleTurnsIndex == battleTurns.Length - 1;
                yield return StartCoroutine(this.ProcessBattleTurn(actor, battleTurnActions, skillEffects, lastAction));
            }
        }

        // Runs for every non-skipped path, including skill attacks whose soldiers never moved
        // forward.
        yield return new WaitForSeconds(0.4f);
        yield return StartCoroutine(actor.MoveSoldiersBack());
    }

    /// <summary>
    /// Plays every effect of one turn concurrently and waits only on the last one. With three
    /// effects, effects 0 and 1 start without waiting and effect 2 is awaited, so the earlier ones
    /// may still be running when this returns.
    /// </summary>
    private IEnumerator ProcessBattleTurn(
        BattleUnit actor,
        BattleActionEffect[] battleTurnActions,
        List<ActiveSkillEffectWrapper> skillEffects,
        bool lastAction)
    {
        if (battleTurnActions.Length == 0)
        {
            yield break;
        }

        // The actor's affinity picks the normal-attack and normal-hit prefabs whenever an
        // animation id is 0.
        var affinity = actor.GetBattleCharacter().affinity;

        for (var i = 0; i < battleTurnActions.Length; ++i)
        {
            var battleActionEffect = battleTurnActions[i];
            int skillEffectIndex = battleActionEffect.effectIndex;
            ActiveSkillEffectWrapper skillEffect = null;

            // With no skill list, or a list no longer than effectIndex, skillEffect stays null.
            // ProcessAttack then uses ids 0, meaning the normal-attack visuals.
            if (skillEffects != null && skillEffects.Count > skillEffectIndex)
            {
                skillEffect = skillEffects[skillEffectIndex];
            }
            
            bool isLast = i == battleTurnActions.Length - 1;

            if (isLast)
            {
                // Every effect is sent with showTakeDamage set, so each target gets its damage
                // animation.
                yield return StartCoroutine(
                    this.ProcessAttack(
                        skillEffect,
                        actor,
                        affinity,
                        battleActionEffect,
                        i,
                        lastAction,
                        true
                    )
                );
            }
            else
            {
                StartCoroutine(
                    this.ProcessAttack(
                        skillEffect,
                        actor,
                        affinity,
                        battleActionEffect,
                        i,
                        lastAction,
                        true
                    )
                );
            }
        }

        // Adds a 0.2 s gap between turns, but not after the final turn.
        if (!lastAction)
        {
            yield return new WaitForSeconds(0.2f);
        }
    }

    /// <summary>
    /// Shows "miss" for an effect aimed at the non-field group. The text goes on each assigned,
    /// unselected, dead commander of the target team, or on that team's non-field group node when
    /// there is none.
    /// </summary>
    private IEnumerator ShowMissTextOnNonFieldGroup(
        ActiveSkillEffectWrapper skillEffect,
        BattleActionEffect actionEffect,
        BattleUnit attacker)
    {
        List<BattleCommanderSelector> deadNonFieldSelectors = new List<BattleCommanderSelector>();

        // A target name that is not the player's team name selects the opponent's selectors.
        var selectors = (actionEffect.target == this.battleModel.GetTeamName(Const.Team.Player))
            ? this.playerSelectors
            : this.opponentSelectors;

        foreach (var selector in selectors)
        {
            if (!selector.HasCharacterAssigned())
            {
                continue;
            }

            // Selected commanders are excluded, so only unselected, assigned, dead ones are
            // collected.
            if (selector.Selected)
            {
                continue;
            }

            if (!selector.IsDead)
            {
                continue;
            }

            deadNonFieldSelectors.Add(selector);
        }

        // If one or more dead soldier(s) on non-field group, display Miss animation on them
        if (deadNonFieldSelectors.Count > 0)
        {
            for (var i = 0; i < deadNonFieldSelectors.Count; ++i)
            {
                var selector = deadNonFieldSelectors[i];

                // Only the last miss text is awaited; the others play alongside it.
                if (i == deadNonFieldSelectors.Count - 1)
                {
                    yield return StartCoroutine(selector.ShowMissText(skillEffect));
                }
                else
                {
                    StartCoroutine(selector.ShowMissText(skillEffect));
                }
            }
        }
        else
        {
            // If there's no dead soldier on non-filed group (e.g. there could be only 1 dead soldier, so group skill still hit the empty space)
            GameObject node = null;

            if (actionEffect.target == this.battleModel.GetTeamName(Const.Team.Player))
            {
                node = this.playerGroupNonFieldAnimationNode;
            }
            else
            {
                node = this.enemyGroupNonFieldAnimationNode;
            }

            // Localized miss text in the miss color, parented to the chosen group node.
            var dmgTxt = this.InstantiateText(node, BBLocalization.Get("battle_skill_miss"), Const.MissColor);

            yield return StartCoroutine(dmgTxt.AnimateMovement());
        }
    }

    /// <summary>
    /// Clones the damage-text prefab under parent and sets its text and color. The clone takes the
    /// parent's layer so the same camera renders it. Passing false to SetParent keeps its local
    /// values, and the scale is then forced to one.
    /// </summary>
    private DamageText InstantiateText(GameObject parent, string text, Color color)
    {
        var damageGO = GameObject.Instantiate<GameObject>(this.damageTextPrefab);
        damageGO.SetLayerRecursively(parent.layer);
        damageGO.transform.SetParent(parent.transform, false);
        damageGO.transform.localScale = Vector3.one;
        damageGO.SetActive(true);

        var dmgTxt = damageGO.transform.GetComponent<DamageText>();
        dmgTxt.SetTextWithColor(text, color);

        return dmgTxt;
    }

    /// <summary>
    /// Wraps the defender's TakeDamage so it can be started or awaited, forwarding the effect's
    /// success flag.
    /// </summary>
    private IEnumerator TakeDamageCoroutine(IBattleActor defender, BattleUnit attacker, HpChange hpChange, int damageValue, ActiveSkillEffectWrapper skillEffect, BattleActionEffect action)
    {
        yield return StartCoroutine(defender.TakeDamage(attacker, hpChange, damageValue, action.success, skillEffect, action));
    }

    /// <summary>
    /// Plays one effect against one target. A negative deck index means the hit lands on the
    /// non-field group and only miss text is shown. Otherwise the attack particle is awaited,
    /// because its trailing damageDelay spaces the damage. The hit effect then starts without
    /// waiting, and the damage animation is awaited only on the final turn.
    /// </summary>
    private IEnumerator ProcessAttack(
        ActiveSkillEffectWrapper skillEffect,
        BattleUnit attacker,
        Const.Affinity affinity,
        BattleActionEffect actionEffect,
        int actionEffectIndex,
        bool lastAction,
        bool showTakeDamage)
    {
        // Miss animation for heroic assignment or untransferred duelist / heroic
        if (actionEffect.targetDeckIndex < 0)
        {
            IEnumerator coroutine = this.ShowMissTextOnNonFieldGroup(skillEffect, actionEffect, attacker);

            if (lastAction)
            {
                yield return StartCoroutine(coroutine);
            }
            else
            {
                StartCoroutine(coroutine);
            }
            yield break;
        }
        // May return a BattleUnit or, as a fallback, a commander selector. Both are IBattleActor.
        var target = GetBattleUnitByTeamAndIndex(actionEffect.target, actionEffect.targetDeckIndex);

        if (target.IsDead)
        {
            yield break;
        }

        // With no skill effect, both ids are 0, which the prefab getters map to the affinity's
        // normal attack and hit effect.
        int skillAnimationId = skillEffect != null ? skillEffect.AnimationId : 0;
        int effectAnimationId = skillEffect != null ? skillEffect.EffectId : 0;

        // Play animation, wait it to finish, for handling particle loop
        yield return StartCoroutine(this.PlaySkillParticle(attacker, target, actionEffectIndex, skillAnimationId, affinity, this.GetSkillPrefab));

        // Play effect, don't wait it to finish
        StartCoroutine(this.PlaySkillParticle(target, target, actionEffectIndex, effectAnimationId, affinity, this.GetSkillEffectPrefab));

        // Trigger take damage animation
        if (showTakeDamage)
        {
            IEnumerator coroutine = this.TakeDamageCoroutine(target, attacker, actionEffect.hpChange, actionEffect.damage, skillEffect, actionEffect);
            if (lastAction)
            {
                yield return StartCoroutine(coroutine);
            }
            else
            {
                StartCoroutine(coroutine);
            }
        }
    }

    /// <summary>
    /// True only for handlers anchored to a whole group: the attacker's or the target's field
    /// group.
    /// </summary>
    private bool IsGroupAttackEffect(BattleParticleHandler handler)
    {
        if (handler != null && (handler.to == BattleParticleHandler.Parent.TargetGroup || handler.to == BattleParticleHandler.Parent.AttackerGroup))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Obtains a prefab instance through getPrefabInstance, positions it on the node given by the
    /// handler, and plays it. It may move the instance toward the end node and repeat this
    /// handler.loop times. Most paths finish by waiting handler.damageDelay. The null-prefab,
    /// missing-handler and missing-node exits return without that wait.
    /// </summary>
    public IEnumerator PlaySkillParticle(IBattleActor attacker, IBattleActor defender, int actionEffectIndex, int animationId, Const.Affinity affinity, Action<int, Const.Affinity, Action<GameObject>> getPrefabInstance)
    {
        GameObject prefabInstance = null;
        // Only the loader's callback clears this flag, so the polling loop below ends only once
        // the loader calls back, whether that happens at once or frames later.
        bool isPrefabLoading = true;

        getPrefabInstance(animationId, affinity, delegate (GameObject prefab)
        {
            prefabInstance = prefab;
            isPrefabLoading = false;
        });

        while (isPrefabLoading)
        {
            yield return null;
        }

        // The getters deliver null for animation id -1, for a negative effect id, or on a load
        // error.
        if (prefabInstance == null)
        {
            yield break;
        }

        var handler = prefabInstance.GetComponent<BattleParticleHandler>();

        if (handler == null)
        {
            yield break;
        }

        // If group attack effect and not the first effect,
        // prevent the group attack from being played twice as effects are identical to target group
        if (this.IsGroupAttackEffect(handler) && actionEffectIndex > 0)
        {
            DestroyImmediate(prefabInstance);
            yield return new WaitForSeconds(handler.damageDelay);
            yield break;
        }

        GameObject startNode = this.GetParticleNode(handler.@from, attacker, defender);
        GameObject endNode = this.GetParticleNode(handler.to, attacker, defender);

        if (startNode == null || endNode == null)
        {
            yield break;
        }

        // Each iteration reuses the same instance. With loop 0 or less, the instance is never
        // placed or activated, and only the final delay runs.
        int loop = handler.loop;

        for (int i = 0; i < loop; i++)
        {
            // explicit unity object null check
            if (prefabInstance == null)
            {
                break;
            }

            // Re-parenting and resetting position and scale on each iteration restarts a moved
            // instance from the start node.
            prefabInstance.transform.parent = startNode.transform;
            prefabInstance.transform.localPosition = handler.position;
            prefabInstance.transform.localScale = handler.scale;

            prefabInstance.gameObject.SetLayerRecursively(startNode.gameObject.layer);

            // Used as-is when both nodes share a layer. Otherwise it is recomputed through the two
            // cameras' viewport space.
            Vector3 endPosition = endNode.transform.position;

            // The layer mask are different. So need convert position from one camera space to another camera space.
            if (endNode.layer != startNode.layer)
            {
                // Stays at the viewport origin if the end node is on neither cached layer.
                Vector3 viewportPos = Vector3.zero;

                if (endNode.layer == this.cachedBattleFieldLayer)
                {
                    viewportPos = this.battleFieldCamera.WorldToViewportPoint(endNode.transform.position);
                }
                else if (endNode.layer == this.cachedUILayer)
                {
                    viewportPos = this.uiCamera.WorldToViewportPoint(endNode.transform.position);
                }
                else
                {
                    Debug.LogWarningFormat("PlaySkillParticle: unknown particle layer: '{0}'", endNode.layer);
                }

                // On the battle field, the viewport point is cast as a ray onto a horizontal plane
                // through the start node. If the ray misses the plane, the end node's raw world
                // position is kept. The height is always flattened to the start node's.
                if (startNode.layer == this.cachedBattleFieldLayer)
                {
                    // BattleField
                    Ray ray = this.battleFieldCamera.ViewportPointToRay(viewportPos);
                    Plane plane = new Plane(Vector3.up, startNode.transform.position);
                    float dis;
                    if (plane.Raycast(ray, out dis))
                    {
                        endPosition = ray.GetPoint(dis);
                    }

                    endPosition.y = startNode.transform.position.y;
                }
                else if (startNode.layer == this.cachedUILayer)
                {
                    // UI
                    endPosition = this.uiCamera.ViewportToWorldPoint(viewportPos);
                    // Keeps the particle in the start node's depth plane, whatever depth the
                    // viewport conversion produced.
                    endPosition.z = startNode.transform.position.z;
                }
                else
                {
                    Debug.LogWarningFormat("PlaySkillParticle: unknown particle layer: '{0}'", startNode.layer);
                }
            }

            // On the battle field, the instance is yawed around world Y toward the end point. On
            // other layers, its absolute rotation becomes (angle, 270, 0).
            if (handler.needToRotate)
            {
                if (startNode.layer == this.cachedBattleFieldLayer)
                {
                    float angle = this.CalculateYRotation(startNode.transform.position, endPosition);
                    prefabInstance.transform.Rotate(0, angle, 0, Space.World);
                }
                else
                {
                    float angle = this.CalculateZRotation(startNode.transform.position, endPosition);
                    prefabInstance.transform.rotation = Quaternion.Euler(angle, 270, 0);
                }
            }

            // Replaces the handler position set above with a random offset. On the battle field it
            // lies in the X/Z plane; on other layers randomZOffset is applied to Y.
            if (handler.randomPosition)
            {
                float xOffset = UnityEngine.Random.Range(-handler.randomXOffset, handler.randomXOffset);
                float zOffset = UnityEngine.Random.Range(-handler.randomZOffset, handler.randomZOffset);

                if (startNode.layer == this.cachedBattleFieldLayer)
                {
                    prefabInstance.transform.localPosition = new Vector3(xOffset, 0, zOffset);
                }
                else
                {
                    prefabInstance.transform.localPosition = new Vector3(xOffset, zOffset, 0);
                }
            }

            // Adds a random spin on top of any facing rotation: around Y on the battle field and
            // around Z elsewhere, in local space.
            if (handler.randomRotation)
            {
                float yRotation = UnityEngine.Random.Range(-handler.randomYRotation, handler.randomYRotation);
                if (startNode.layer == this.cachedBattleFieldLayer)
                {
                    prefabInstance.transform.Rotate(0, yRotation, 0);
                }
                else
                {
                    prefabInstance.transform.Rotate(0, 0, yRotation);
                }
            }

            prefabInstance.SetActive(true);

            // Only moving particles are awaited here; stationary ones are just activated.
            if (handler.needToMove)
            {
                yield return StartCoroutine(this.MoveObjectWorldPos(prefabInstance, endPosition, handler.moveDuration));
            }

            // Only looping systems have emission stopped and are destroyed after destroyDelay.
            // Other instances are not destroyed by this method.
            ParticleSystem system = prefabInstance.GetComponent<ParticleSystem>();
            if (system != null && system.loop)
            {
                // Stop looping particles
                system.enableEmission = false;
                // Wait before destroying the particle to prevent cutoff
                StartCoroutine(this.WaitAndDestroy(prefabInstance, handler.destroyDelay));
            }

            // 0.1 s spacing between repeats, skipped after the last one.
            if (loop > 1 && i < loop - 1)
            {
                yield return new WaitForSeconds(0.1f);
            }
        }

        // The caller awaits this delay, so it sets how long after the particle the damage
        // animation begins.
        yield return new WaitForSeconds(handler.damageDelay);
    }

    /// <summary>
    /// Starts one coroutine per post-battle entry at once. Each completion decrements the counter,
    /// and this waits until it reaches zero, then 0.5 s more. An empty array only waits the 0.5 s.
    /// </summary>
    public IEnumerator HandlePostBattleEffects(BattlePostBattleEffect[] postBattleEffects)
    {
        int postEffectCounter = postBattleEffects.Length;

        for (int i = 0; i < postBattleEffects.Length; ++i)
        {
            StartCoroutine(this.HandleSinglePostBattleEffect(postBattleEffects[i], () =>
            {
                --postEffectCounter;
            }));
        }

        while (postEffectCounter > 0)
        {
            yield return null;
        }

        yield return new WaitForSeconds(0.5f);
    }

    /// <summary>
    /// Applies every non-immune effect of one entry in order. Each buff particle starts without
    /// waiting, then the target's damage animation is awaited. Targets with no on-field unit just
    /// get their HP set. The callback runs after all effects.
    /// </summary>
    private IEnumerator HandleSinglePostBattleEffect(BattlePostBattleEffect postEffect, System.Action callback)
    {
        foreach (var effect in postEffect.effects)
        {
            if (effect.immune)
            {
                continue;
            }

            BattleCharacter target = this.battleModel.GetBattleCharacterByTeamAndIndex(effect.target, effect.targetDeckIndex);

            if (target != null)
            {
                Const.Team team = this.battleModel.GetTeam(effect.target);
                var unit = this.GetBattleUnitAssignedTo(team, target);

                if (unit != null)
                {
                    // Play Buff/Debuff animation if any
                    foreach (string key in effect.buffPostEffect.Keys)
                    {
                        // Buff-effect ids are stored as the keys' decimal strings.
                        int buffEffectId = int.Parse(key);
                        BattleBuffEffect buffEffect = BattleBuffEffect.GetBattleBuffEffect(buffEffectId);
                        int effectAnimationId = buffEffect.AnimationId;

                        if (unit.GetBattleCharacter().IsRaidBoss)
                        {
                            var rbBattleUnit = unit as RaidBossBattleUnit;

                            // For a raid boss, each buff particle waits until the boss controller
                            // reports its idle animation, and then one frame more.
                            while (!rbBattleUnit.rbCharController.IsPlayingIdleAnimation)
                            {
                                yield return null;
                            }

                            yield return null;
                        }

                        // Not to wait, we want to see the damage particle too
                        StartCoroutine(this.PlaySkillParticle(unit, unit, 0 /* no group */, effectAnimationId, Const.Affinity.None /* none */, this.GetSkillEffectPrefab));
                    }

                    // The unit is both attacker and defender, and success is forced true so
                    // the damage is always shown, once for the effect whatever its buffs.
                    yield return StartCoroutine(unit.TakeDamage(unit, effect.hpChange, effect.damage, true, null, effect));
                }
                else
                {
                    // Without a unit to animate, HP is set directly to the absolute value after
                    // the change.
                    target.HPCurrent = effect.hpChange.toAbs;
                }
            }
        }

        // This is what lets HandlePostBattleEffects' counter reach zero.
        if (callback != null)
        {
            callback();
        }

        yield return null;
    }

    /// <summary>
    /// Maps a handler anchor to a scene node. Attacker and Target use the actors' own nodes, if
    /// present. All group cases are chosen by the attacker's team: TargetGroup is the side opposite
    /// the attacker. An unmatched anchor yields null, which makes PlaySkillParticle return early.
    /// </summary>
    public GameObject GetParticleNode(BattleParticleHandler.Parent parent, IBattleActor attacker, IBattleActor defender)
    {
        GameObject node = null;

        switch (parent)
        {
            case BattleParticleHandler.Parent.Attacker:
                if (attacker != null)
                {
                    node = attacker.GetParticleNode();
                }
                break;
            case BattleParticleHandler.Parent.Target:
                if (defender != null)
                {
                    node = defender.GetParticleNode();
                }
                break;
            case BattleParticleHandler.Parent.AttackerGroup:
                // For post-battle effects, attacker and defender are the same unit, so TargetGroup
                // resolves to that unit's opposing side.
                node = attacker.GetTeam() == Const.Team.Player ? playerGroupAnimationNode : enemyGroupAnimationNode;
                break;
            case BattleParticleHandler.Parent.TargetGroup:
                node = attacker.GetTeam() == Const.Team.Player ? enemyGroupAnimationNode : playerGroupAnimationNode;
                break;
            case BattleParticleHandler.Parent.AttackerNonFieldGroup:
                node = attacker.GetTeam() == Const.Team.Player ? playerGroupNonFieldAnimationNode : enemyGroupNonFieldAnimationNode;
                break;
            case BattleParticleHandler.Parent.TargetNonFieldGroup:
                node = attacker.GetTeam() == Const.Team.Player ? enemyGroupNonFieldAnimationNode : playerGroupNonFieldAnimationNode;
                break;
        }

        return node;
    }

    /// <summary>
    /// Loads and clones the normal-attack prefab for the affinity. Affinities outside the three
    /// listed, such as None, get the melee one. The clone starts inactive so PlaySkillParticle can
    /// place it first.
    /// </summary>
    private GameObject GetNormalAttackPrefab(Const.Affinity affinity)
    {
        string path = BattleAnimationController.MeleeAttackPath;

        switch (affinity)
        {
            case Const.Affinity.Melee:
                {
                    path = BattleAnimationController.MeleeAttackPath;
                    break;
                }
            case Const.Affinity.Range:
                {
                    path = BattleAnimationController.ArrowAttackPath;
                    break;
                }
            case Const.Affinity.Cavalry:
                {
                    path = BattleAnimationController.SpearAttackPath;
                    break;
                }
        }

        var prefab = Resources.Load(path) as GameObject;
        GameObject instance = UnityEngine.Object.Instantiate(prefab);
        instance.SetActive(false);
        return instance;
    }

    /// <summary>
    /// Resolves an attack animation. Id 0 gives the affinity's normal attack and -1 gives no
    /// animation. Any other id, including other negatives, is loaded from its asset bundle path. An
    /// empty result there falls back to the default prefab, and a load error gives null.
    /// </summary>
    private void GetSkillPrefab(int animationId, Const.Affinity affinity, Action<GameObject> onComplete)
    {
        if (animationId == 0)
        {
            onComplete(this.GetNormalAttackPrefab(affinity));
            return;
        }

        if (animationId == -1)
        {
            onComplete(null);
            return;
        }

        Action<GameObject> loadPrefab = delegate (GameObject instance)
        {
            if (instance == null)
            {
                onComplete(this.GetDefaultSkillPrefab());
                return;
            }

            instance.SetActive(false);

            onComplete(instance);
        };

        Action<string> handleError = delegate (string err)
        {
            onComplete(null);
        };

        string skillAnimationAssetPath = AssetPath.GetSkillAnimationAssetPath(animationId);
        AssetBundleManager.Instance.InstantiateAsset(skillAnimationAssetPath, loadPrefab, handleError);
    }

    private GameObject GetNormalAttackEffectPrefab(Const.Affinity affinity)
    {
        string path = BattleAnimationController.MeleeBattleDamagePath;

        switch (affinity)
        {
            case Const.Affinity.Melee:
                {
                    path = BattleAnimationController.MeleeBattleDamagePath;
                    break;
                }
            case Const.Affinity.Range:
                {
                    path = BattleAnimationController.PierceBattleDamagePath;
                    break;
                }
            case Const.Affinity.Cavalry:
                {
                    path = BattleAnimationController.SmashBattleDamagePath;
                    break;
                }
        }

        var prefab = Resources.Load(path) as GameObject;
        GameObject instance = UnityEngine.Object.Instantiate(prefab);
        instance.SetActive(false);
        return instance;
    }

    /// <summary>
    /// Same contract as GetSkillPrefab, except that every negative id means no effect and id 0
    /// gives the affinity's normal hit effect.
    /// </summary>
    private void GetSkillEffectPrefab(int effectId, Const.Affinity affinity, Action<GameObject> onComplete)
    {
        if (effectId < 0)
        {
            onComplete(null);
            return;
        }

        if (effectId == 0)
        {
            onComplete(this.GetNormalAttackEffectPrefab(affinity));
            return;
        }

        Action<GameObject> loadPrefab = delegate (GameObject instance)
        {
            if (instance == null)
            {
                onComplete(this.GetDefaultSkillPrefab());
                return;
            }

            instance.SetActive(false);

            onComplete(instance);
        };

        Action<string> handleError = delegate (string err)
        {
            onComplete(null);
        };

        string skillEffectAnimationAssetPath = AssetPath.GetSkillEffectAnimationAssetPath(effectId);
        AssetBundleManager.Instance.InstantiateAsset(skillEffectAnimationAssetPath, loadPrefab, handleError);
    }

    /// <summary>
    /// Loads and clones the Resources fallback, inactive.
    /// </summary>
    private GameObject GetDefaultSkillPrefab()
    {
        var prefab = Resources.Load(BattleAnimationController.DefaultSkillPath) as GameObject;
        GameObject instance = UnityEngine.Object.Instantiate(prefab);
        instance.SetActive(false);
        return instance;
    }

    /// <summary>
    /// Linearly moves obj from its current position to worldPos over duration seconds, one step per
    /// frame. Lerp clamps its factor to 1, so with duration 0.5 and 0.2 s frames the factors 0.4,
    /// 0.8 and 1.2 end exactly on the target. A duration of 0 or less moves nothing.
    /// </summary>
    private IEnumerator MoveObjectWorldPos(GameObject obj, Vector3 worldPos, float duration)
    {
        Vector3 startPosition = obj.transform.position;
        float timeElapsed = 0f;
        float fraction = 0f;

        while (timeElapsed < duration)
        {
            timeElapsed += Time.deltaTime;
            fraction = timeElapsed / duration;
            obj.transform.position = Vector3.Lerp(startPosition, worldPos, fraction);
            yield return null;
        }
    }

    /// <summary>
    /// Converts the X/Z direction into a Unity yaw, where 0 faces +Z. A target straight along +Z
    /// gives 90 - 90 = 0, and one along +X gives 90 - 0 = 90.
    /// </summary>
    private float CalculateYRotation(Vector3 orig, Vector3 target)
    {
        return 90 - Mathf.Atan2(target.z - orig.z, target.x - orig.x) * Mathf.Rad2Deg;
    }

    /// <summary>
    /// Direction angle in the X/Y plane in degrees. A target straight above gives 90.
    /// </summary>
    private float CalculateZRotation(Vector3 orig, Vector3 target)
    {
        return Mathf.Atan2(target.y - orig.y, target.x - orig.x) * Mathf.Rad2Deg;
    }

    /// <summary>
    /// Destroys obj after wait seconds; used to let stopped particles fade out.
    /// </summary>
    private IEnumerator WaitAndDestroy(GameObject obj, float wait)
    {
        yield return new WaitForSeconds(wait);
        GameObject.Destroy(obj);
    }

    /// <summary>
    /// Finds the first unit of the team whose character is the same reference. A team that is
    /// neither Player nor Enemy, or no match, gives null.
    /// </summary>
    private BattleUnit GetBattleUnitAssignedTo(Const.Team team, BattleCharacter battleCharacter)
    {
        if (team == Const.Team.Player)
        {
            for (var i = 0; i < this.playerUnits.Length; ++i)
            {
                if (this.playerUnits[i].GetBattleCharacter() == battleCharacter)
                {
                    return this.playerUnits[i];
                }
            }
        }
        else if (team == Const.Team.Enemy)
        {
            for (var i = 0; i < this.enemyUnits.Length; ++i)
            {
                if (this.enemyUnits[i].GetBattleCharacter() == battleCharacter)
                {
                    return this.enemyUnits[i];
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Resolves a team name and deck index to an actor. A unit whose BattleCharacterIndex matches
    /// is preferred; otherwise the selector with that index is used. An unknown team name or an
    /// out-of-range index gives null.
    /// </summary>
    private IBattleActor GetBattleUnitByTeamAndIndex(string teamName, int deckIndex)
    {
        List<BattleCommanderSelector> selectors = null;
        BattleUnit[] unitPool = null;

        if (teamName == this.battleModel.GetTeamName(Const.Team.Player))
        {
            selectors = this.playerSelectors;
            unitPool = this.playerUnits;
        }
        else if (teamName == this.battleModel.GetTeamName(Const.Team.Enemy))
        {
            selectors = this.opponentSelectors;
            unitPool = this.enemyUnits;
        }

        if (selectors == null)
        {
            return null;
        }

        // The valid range comes from the selector count even when a unit is returned. With 5
        // selectors, index 5 is rejected.
        if (deckIndex < 0 || deckIndex >= selectors.Count)
        {
            return null;
        }

        if (unitPool != null)
        {
            var targetUnitInfo = default(BattleUnit);
            targetUnitInfo = unitPool.FirstOrDefault(unit => unit.BattleCharacterIndex == deckIndex);

            if (targetUnitInfo != null)
            {
                return targetUnitInfo;
            }
        }

        var targetSelector = selectors.FirstOrDefault(item => item.BattleCharacterIndex == deckIndex);

        return targetSelector;
    }
}
