/*
 * Start picks the second unit on each side as actor and target, caches the AssetBundleContainer
 * and runs SetupScene, which moves every unit in and hooks deselect callbacks on the first three
 * player units. Each callback rewrites the shared actor and target fields and starts
 * ProcessAction, which reads a BattleParticleHandler from testPrefab, chooses a group or
 * single-target path and spawns particles between nodes from GetParticleNode.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(AssetBundleContainer))]
public class RalbelorBattleSceneController : MonoBehaviour
{
    public GameObject battleSelector;
    public GameObject opponentBattleSelector;
    public GameObject playerGroupAttackNode;
    public GameObject opponentGroupAttackNode;
    /// <summary>
    /// Indexed directly: Start and the callbacks need at least two units in each array, and
    /// SetupScene needs at least three player units, or array access throws.
    /// </summary>
    public BattleUnit[] playerUnits;
    public BattleUnit[] opponentUnits;
    public BattleSelectorButton[] selectorButtons;
    public BattleSelectorButton[] opponentSelectorButtons;
    public GameObject testPrefab;
    private AssetBundleContainer assetBundleContainer;

    // Use this for initialization
    void Start()
    {
        actor = playerUnits[1];
        target = opponentUnits[1];

        assetBundleContainer = GetComponent<AssetBundleContainer>();

        StartCoroutine(BeginStartupSequence());
    }

    public AssetBundleContainer AssetBundleContainer
    {
        get
        {
            return assetBundleContainer;
        }
    }

    IEnumerator BeginStartupSequence()
    {
        SetupScene();

        yield return null;
    }

    public void SetupScene()
    {
        // Each MoveIn runs as its own coroutine, so all units move in at the same time rather than
        // one after another.
        for (int i = 0; i < opponentUnits.Length; i++)
        {
            StartCoroutine(opponentUnits[i].MoveIn(null));
        }

        for (int i = 0; i < playerUnits.Length; i++)
        {
            StartCoroutine(playerUnits[i].MoveIn(null));
        }

        // Units 0 and 1 make player unit 1 attack opponent unit 1, unit 2 makes opponent unit 1
        // attack player unit 1; the unit passed back is not used by either handler.
        playerUnits[0].SetOnDeselect(OnSkillTest);
        playerUnits[1].SetOnDeselect(OnSkillTest);
        playerUnits[2].SetOnDeselect(OnSkillTest2);
    }

    // Update is called once per frame
    void Update()
    {
    }


    private BattleUnit actor;
    private BattleUnit target;

    public void OnSkillTest(BattleUnit unit)
    {
        actor = playerUnits[1];
        target = opponentUnits[1];
        StartCoroutine(ProcessAction());
    }

    public void OnSkillTest2(BattleUnit unit)
    {
        target = playerUnits[1];
        actor = opponentUnits[1];
        StartCoroutine(ProcessAction());
    }

    IEnumerator ProcessAction()
    {
        actor.SetUseSkill(true);

        GameObject attackPrefab = testPrefab;
        // Affinity is fixed to Cavalry here, so this loads the smash_damage prefab.
        GameObject attackEffectPrefab = GetNormalAttackEffectPrefab(Const.Affinity.Cavalry);
        BattleScene.BattleParticleHandler handler = null, effectHandler = null;

        if (attackPrefab != null)
        {
            handler = attackPrefab.GetComponent<BattleScene.BattleParticleHandler>();
        }

        if (attackEffectPrefab != null)
        {
            effectHandler = attackEffectPrefab.GetComponent<BattleScene.BattleParticleHandler>();
        }

        // Check if this is a group animation
        bool groupAnimation = false;
        if (handler != null)
        {
            // Only a handler whose end point is a group node counts as a group animation; its
            // start point is not checked.
            if (handler.to == BattleScene.BattleParticleHandler.Parent.TargetGroup ||
                handler.to == BattleScene.BattleParticleHandler.Parent.AttackerGroup)
            {
                groupAnimation = true;
            }
        }

        // Group animation
        if (groupAnimation)
        {
            yield return StartCoroutine(HandleGroupAnimation(attackPrefab, attackEffectPrefab, null, handler, effectHandler, actor));
        }

            // Single target animation
        else
        {
            yield return StartCoroutine(HandleSingleAnimation(attackPrefab, attackEffectPrefab, null, handler, effectHandler, actor));
        }
    }

    IEnumerator HandleGroupAnimation(GameObject attackPrefab, GameObject attackEffectPrefab,
            ThriftMasterData.ActiveSkill skill, BattleScene.BattleParticleHandler handler, BattleScene.BattleParticleHandler effectHandler, BattleUnit attacker)
    {
        if (attackPrefab != null && handler != null)
        {
            // The defender is null on this path, so a handler whose from or to is Target yields a
            // null node and HandleSkillParticle returns without spawning.
            GameObject startNode = GetParticleNode(handler.from, attacker, null);
            GameObject endNode = GetParticleNode(handler.to, attacker, null);
            yield return StartCoroutine(HandleSkillParticle(attackPrefab, handler, startNode, endNode));
            // The damage delay starts only after every looped particle has been spawned and, when
            // needed, has finished moving.
            yield return new WaitForSeconds(handler.damageDelay);
        }
    }

    IEnumerator HandleSingleAnimation(GameObject attackPrefab, GameObject attackEffectPrefab,
        ThriftMasterData.ActiveSkill skill, BattleScene.BattleParticleHandler handler, BattleScene.BattleParticleHandler effectHandler, BattleUnit attacker)
    {
        if (attackPrefab != null && handler != null)
        {
            GameObject startNode = GetParticleNode(handler.from, attacker, target);
            GameObject endNode = GetParticleNode(handler.to, attacker, target);
            yield return StartCoroutine(HandleSkillParticle(attackPrefab, handler, startNode, endNode));
            yield return new WaitForSeconds(handler.damageDelay);
        }
    }

    IEnumerator HandleSkillParticle(GameObject attackPrefab, BattleScene.BattleParticleHandler handler, GameObject startNode, GameObject endNode)
    {
        // Any missing node, prefab or handler ends the coroutine before a particle is created.
        if (startNode == null || endNode == null || attackPrefab == null || handler == null)
        {
            yield break;
        }

        int loop = handler.loop;

        // Consecutive loop
        for (int i = 0; i < loop; i++)
        {
            GameObject particle = (GameObject)Instantiate(attackPrefab);

            particle.transform.parent = startNode.transform;
            particle.transform.localPosition = handler.position;
            particle.transform.localScale = handler.scale;
            if (handler.needToRotate)
            {
                // Space.World makes the yaw turn about the world up axis, aiming the particle at
                // the end node.
                float angle = CalculateYRotation(startNode.transform.position, endNode.transform.position);
                particle.transform.Rotate(0, angle, 0, Space.World);
            }

            // Randomness
            if (handler.randomPosition)
            {
                float xOffset = Random.Range(-handler.randomXOffset, handler.randomXOffset);
                float zOffset = Random.Range(-handler.randomZOffset, handler.randomZOffset);
                // This replaces handler.position instead of adding to it, so y becomes 0; with
                // randomXOffset 0.5, x lands anywhere in [-0.5, 0.5].
                particle.transform.localPosition = new Vector3(0 + xOffset, 0, 0 + zOffset);
            }
            if (handler.randomRotation)
            {
                float yRotation = Random.Range(-handler.randomYRotation, handler.randomYRotation);
                particle.transform.Rotate(0, yRotation, 0);
            }

            particle.SetActive(true);

            // Move particle to targetGroup position 
            if (handler.needToMove)
            {
                // Yielding here holds the next loop iteration until this particle reaches the end
                // node.
                yield return StartCoroutine(MoveObjectWorldPos(particle, endNode.transform.position, handler.moveDuration));
            }

            // Stop and destroy loop particle
            ParticleSystem system = particle.GetComponent<ParticleSystem>();
            if (system != null)
            {
                // Only a looping system is stopped and scheduled for destruction; the destroy
                // coroutine is not yielded on, so the next iteration does not wait for
                // destroyDelay.
                if (system.loop)
                {
                    system.enableEmission = false;
                    StartCoroutine(WaitAndDestroy(particle, handler.destroyDelay));
                }
            }

            // Waiting for consecutive loop
            if (loop > 1 && i < loop - 1)
            {
                // Pauses only between iterations: with loop 3 it waits after the first and second
                // particles but not after the third.
                yield return new WaitForSeconds(0.2f);
            }
        }
    }

    IEnumerator MoveObjectWorldPos(GameObject obj, Vector3 worldPos, float duration)
    {
        Vector3 startPosition = obj.transform.position;
        float timeElapsed = 0f;
        float fraction = 0f;
        // With duration zero or less the loop never runs and the object stays put; fraction can
        // pass 1 on the last frame, but Vector3.Lerp clamps it, so the object ends exactly at
        // worldPos.
        while (timeElapsed < duration)
        {
            timeElapsed += Time.deltaTime;
            fraction = timeElapsed / duration;
            obj.transform.position = Vector3.Lerp(startPosition, worldPos, fraction);
            yield return null;
        }
    }

    float CalculateYRotation(Vector3 orig, Vector3 target)
    {
        // Converts the math angle, counterclockwise from +x, into a yaw clockwise from +z: a
        // target along +z gives 90 - 90 = 0, one along +x gives 90 - 0 = 90.
        return 90 - Mathf.Atan2(target.z - orig.z, target.x - orig.x) * Mathf.Rad2Deg;
    }

    IEnumerator WaitAndDestroy(GameObject obj, float wait)
    {
        yield return new WaitForSeconds(wait);
        Destroy(obj);
    }

    /// <summary>
    /// Attacker and Target return null when that unit is null; the group cases pick by the
    /// attacker's team, its own side's node for AttackerGroup and the other side's for TargetGroup.
    /// </summary>
    GameObject GetParticleNode(BattleScene.BattleParticleHandler.Parent parent, BattleUnit attacker, BattleUnit defender)
    {
        GameObject node = null;

        switch (parent)
        {
            case BattleScene.BattleParticleHandler.Parent.Attacker:
                if (attacker != null) node = attacker.GetParticleNode();
                break;

            case BattleScene.BattleParticleHandler.Parent.Target:
                if (defender != null) node = defender.GetParticleNode();
                break;

            case BattleScene.BattleParticleHandler.Parent.AttackerGroup:
                if (attacker.team == Const.Team.Player) node = playerGroupAttackNode;
                else node = opponentGroupAttackNode;
                break;

            case BattleScene.BattleParticleHandler.Parent.TargetGroup:
                if (attacker.team == Const.Team.Player) node = opponentGroupAttackNode;
                else node = playerGroupAttackNode;
                break;
        }

        return node;
    }

    private GameObject GetNormalAttackEffectPrefab(Const.Affinity affinity)
    {
        // Starts as the melee path so an affinity matching no case still loads melee_damage.
        string atkEffectPrefabPath = "Battle/Damage/melee_damage";

        switch (affinity)
        {
            case Const.Affinity.Melee:
                atkEffectPrefabPath = "Battle/Damage/melee_damage";
                break;

            case Const.Affinity.Range:
                atkEffectPrefabPath = "Battle/Damage/pierce_damage";
                break;

            case Const.Affinity.Cavalry:
                atkEffectPrefabPath = "Battle/Damage/smash_damage";
                break;
        }

        // The as cast yields null when nothing loads at that path or the asset is not a
        // GameObject; ProcessAction checks for null before reading its handler.
        GameObject atkEffectPrefab = Resources.Load(atkEffectPrefabPath) as GameObject;
        return atkEffectPrefab;
    }
}
