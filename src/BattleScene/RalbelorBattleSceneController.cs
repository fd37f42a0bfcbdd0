/*
 * Drives the attack visuals of a battle scene. On start it caches the container component and
 * master data, moves every unit in, and binds click handlers on three player units. A click sets
 * the shared actor and target fields and starts ProcessAction. ProcessAction reads the
 * BattleParticleHandler on the attack prefab to pick the group or single-target path. Both paths
 * resolve start and end nodes through GetParticleNode, then hand off to HandleSkillParticle, which
 * spawns, orients, optionally moves and schedules cleanup of each particle before waiting
 * damageDelay.
 */
using System;
using BridaFen.Supernova.Client;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Thrift.Protocol;
using UnityEngine;

namespace BattleScene
{
    [RequireComponent(typeof(AssetBundleContainer))]
    public class RalbelorBattleSceneController : MonoBehaviour
    {
        public GameObject battleSelector;					// Holds all the selector buttons
        public GameObject opponentBattleSelector;			// Holds all the selector buttons
        public GameObject playerGroupAttackNode;			// Target for skills that affect player group
        public GameObject opponentGroupAttackNode;			// Target for skills that affect opponent group

        public BattleUnit[] playerUnits;					// All player units
        public BattleUnit[] opponentUnits;					// All opponent units
        public BattleSelectorButton[] selectorButtons;		// All player selector buttons
        public BattleSelectorButton[] opponentSelectorButtons;	// All opponent selector buttons

        public GameObject testPrefab;

        private ThriftMasterData.MasterData masterData;							// Master data copy
        private int postEffectCounter;											// Used to update the status of all the abilities
        private AssetBundleContainer assetBundleContainer;						// The object container
        private BattleUnit actor;
        private BattleUnit target;

        private void Start()
        {
            // Default pair, so actor and target are set before any click; index 1 means both
            // arrays need at least two units.
            actor = playerUnits [1];
            target = opponentUnits [1];
            assetBundleContainer = GetComponent<AssetBundleContainer>();
            masterData = ModelManager.Instance.Get<ThriftMasterData.MasterData>();
            StartCoroutine(BeginStartupSequence());
        }

        public AssetBundleContainer AssetBundleContainer
        {
            get { return assetBundleContainer; }
        }

        /// <summary>
        /// Code before the first yield runs as soon as StartCoroutine is called, so SetupScene
        /// executes within Start; the coroutine then ends after one frame.
        /// </summary>
        private IEnumerator BeginStartupSequence()
        {
            SetupScene();
            yield return null;
        }  

        public void SetupScene()
        {
            // Each MoveIn coroutine is started without waiting, so all units enter at the same
            // time rather than one after another.
            for (int i = 0; i < opponentUnits.Length; i++)
            {
                StartCoroutine(opponentUnits[i].MoveIn(null));
            }

            for (int i = 0; i < playerUnits.Length; i++)
            {
                StartCoroutine(playerUnits[i].MoveIn(null));
            }

            // Indexes 0 to 2 require at least three player units; units 0 and 1 trigger the
            // player-side action, unit 2 the reversed opponent-side one.
            playerUnits [0].SetOnClick (OnSkillTest);
            playerUnits [1].SetOnClick (OnSkillTest);
            playerUnits [2].SetOnClick (OnSkillTest2);
        }      

        private void Update() {}

        /// <summary>
        /// The clicked unit is ignored; player unit 1 always attacks opponent unit 1, overwriting
        /// the shared fields that HandleSingleAnimation reads.
        /// </summary>
        public void OnSkillTest(BattleUnit unit)
        {
            actor = playerUnits [1];
            target = opponentUnits [1];
            StartCoroutine (ProcessAction ());
        }

        /// <summary>
        /// Swaps roles so opponent unit 1 acts on player unit 1, exercising the opponent side of
        /// GetParticleNode.
        /// </summary>
        public void OnSkillTest2(BattleUnit unit)
        {
            target = playerUnits [1];
            actor = opponentUnits [1];
            StartCoroutine (ProcessAction ());
        }

        private IEnumerator ProcessAction()
        {
            actor.SetUseSkill(true);
            GameObject attackPrefab = testPrefab;
            // Cavalry maps to the smash damage path in GetNormalAttackEffectPrefab; the result is
            // null if Resources finds no GameObject there.
            GameObject attackEffectPrefab = GetNormalAttackEffectPrefab(Const.Affinity.Cavalry);
            BattleParticleHandler handler = null;
            BattleParticleHandler effectHandler = null;

            if (attackPrefab != null)
            {
                handler = attackPrefab.GetComponent<BattleParticleHandler>();
            }

            if (attackEffectPrefab != null)
            {
                effectHandler = attackEffectPrefab.GetComponent<BattleParticleHandler>();
            }

            // Group mode is chosen only when the handler's end parent is a whole team; with no
            // handler the single path is taken, and it does nothing because it requires a handler.
            bool groupAnimation = false;
            if (handler != null)
            {
                if (handler.to == BattleParticleHandler.Parent.TargetGroup || handler.to == BattleParticleHandler.Parent.AttackerGroup)
                {
                    groupAnimation = true;
                }
            }

            if (groupAnimation)
            {
                // Waiting here means ProcessAction finishes only after every particle loop and the
                // damage delay are done.
                yield return StartCoroutine(HandleGroupAnimation(attackPrefab, attackEffectPrefab, null, handler, effectHandler, actor));
            }
            else
            {
                yield return StartCoroutine(HandleSingleAnimation(attackPrefab, attackEffectPrefab, null, handler, effectHandler, actor));
            }
        }

        /// <summary>
        /// Passes null as the defender, so a Target parent resolves to no node and
        /// HandleSkillParticle exits at once; Attacker and group parents still resolve.
        /// </summary>
        private IEnumerator HandleGroupAnimation(GameObject attackPrefab, GameObject attackEffectPrefab, ThriftMasterData.ActiveSkill skill, BattleParticleHandler handler, BattleParticleHandler effectHandler, BattleUnit attacker)
        {
                if (attackPrefab != null && handler != null)
                {
                    GameObject startNode = GetParticleNode(handler.from, attacker, null);
                    GameObject endNode = GetParticleNode(handler.to, attacker, null);
                    yield return StartCoroutine(HandleSkillParticle(attackPrefab, handler, startNode, endNode));
                    yield return new WaitForSeconds(handler.damageDelay);
                }
        }

        private IEnumerator HandleSingleAnimation(GameObject attackPrefab, GameObject attackEffectPrefab, ThriftMasterData.ActiveSkill skill, BattleParticleHandler handler, BattleParticleHandler effectHandler, BattleUnit attacker)
        {
                if (attackPrefab != null && handler != null)
                {
                    // The defender is the shared target field, read at the moment this coroutine
                    // starts.
                    GameObject startNode = GetParticleNode(handler.from, attacker, target);
                    GameObject endNode = GetParticleNode(handler.to, attacker, target);
                    yield return StartCoroutine(HandleSkillParticle(attackPrefab, handler, startNode, endNode));
                    yield return new WaitForSeconds(handler.damageDelay);
                }
        }

        private IEnumerator HandleSkillParticle(GameObject attackPrefab, BattleParticleHandler handler, GameObject startNode, GameObject endNode)
        {
            // Any missing node, prefab or handler ends the sequence with no particles; a loop
            // value of zero or less also spawns nothing.
            if (startNode == null || endNode == null || attackPrefab == null || handler == null)
                yield break;

            int loop = handler.loop;
            for (int i = 0; i < loop; i++)
            {
                GameObject particle = (GameObject)Instantiate(attackPrefab);

                // Set parent and positioning
                particle.transform.parent = startNode.transform;
                particle.transform.localPosition = handler.position;
                particle.transform.localScale = handler.scale;

                // Handle additional setting
                if (handler.needToRotate)
                {
                    // Turns the particle about world Y to face the end node, using the world
                    // positions of both nodes.
                    float angle = CalculateYRotation(startNode.transform.position, endNode.transform.position);
                    particle.transform.Rotate(0f, angle, 0f, Space.World);
                }

                if (handler.randomPosition)
                {
                    float xOffset = UnityEngine.Random.Range(-handler.randomXOffset, handler.randomXOffset);
                    float zOffset = UnityEngine.Random.Range(-handler.randomZOffset, handler.randomZOffset);
                    // This replaces handler.position entirely: the offset is taken around the
                    // start node's origin with y fixed at 0.
                    particle.transform.localPosition = new Vector3(0f + xOffset, 0f, 0f + zOffset);
                }

                if (handler.randomRotation)
                {
                    float yRotation = UnityEngine.Random.Range(-handler.randomYRotation, handler.randomYRotation);
                    // Extra random yaw, applied in local space on top of any facing rotation from
                    // above.
                    particle.transform.Rotate(0f, yRotation, 0f);
                }

                // Display particle
                particle.SetActive(true);

                // Handle moving
                if (handler.needToMove)
                {
                    // Blocks the loop until the move finishes, so the next particle spawns only
                    // after this one arrives.
                    yield return StartCoroutine(MoveObjectWorldPos(particle, endNode.transform.position, handler.moveDuration));
                }

                // Handle loop transition
                var system = particle.GetComponent<ParticleSystem>();
                // A looping system would emit forever, so emission is stopped and destruction is
                // scheduled after destroyDelay without waiting, letting the loop continue.
                if (system != null && system.loop)
                {
                    system.enableEmission = false;
                    StartCoroutine(WaitAndDestroy(particle, handler.destroyDelay));
                }

                // Consecutive attack delay
                if (loop > 1 && i < loop - 1)
                {
                    yield return new WaitForSeconds(0.2f);
                }
            }
        }

        /// <summary>
        /// Moves linearly in world space over duration using frame time. Example: duration 0.5 with
        /// 0.2 s frames gives fractions 0.4, 0.8, then 1.2, which Lerp clamps to 1, so the object
        /// ends exactly on worldPos. A duration of zero or less skips the loop and leaves the
        /// object where it is.
        /// </summary>
        private IEnumerator MoveObjectWorldPos(GameObject obj, Vector3 worldPos, float duration)
        {
            float timeElapsed = 0.0f;
            float fraction = 0.0f;
            Vector3 startPosition = obj.transform.position;
            while (timeElapsed < duration)
            {
                timeElapsed += Time.deltaTime;
                fraction = timeElapsed / (float)duration;
                obj.transform.position = Vector3.Lerp(startPosition, worldPos, fraction);
                yield return null;
            }
        }

        /// <summary>
        /// Returns a yaw in degrees where 0 faces +Z and 90 faces +X, matching Unity's Y rotation.
        /// Example: a target one unit along +X gives Atan2(0, 1) = 0 and a result of 90; a target
        /// along +Z gives 90 - 90 = 0.
        /// </summary>
        private float CalculateYRotation(Vector3 orig, Vector3 target)
        {
            float dx = target.x - orig.x;
            float dz = target.z - orig.z;
            return 90f - Mathf.Atan2(dz, dx) * Mathf.Rad2Deg;
        }

        private IEnumerator WaitAndDestroy(GameObject obj, float wait)
        {
            yield return new WaitForSeconds(wait);
            Destroy(obj);
        }

        /// <summary>
        /// Returns null when the needed unit is missing or the parent value has no case. The group
        /// cases read attacker.team without a null check, so they require an attacker.
        /// </summary>
        private GameObject GetParticleNode(BattleParticleHandler.Parent parent, BattleUnit attacker, BattleUnit defender)
        {
            GameObject tempNode = null;
            switch (parent)
            {
                case BattleParticleHandler.Parent.Attacker:
                    if (attacker != null)
                    {
                        tempNode = attacker.GetParticleNode();
                    }
                    break;
                case BattleParticleHandler.Parent.Target:
                    if (defender != null)
                    {
                        tempNode = defender.GetParticleNode();
                    }
                    break;
                case BattleParticleHandler.Parent.AttackerGroup:
                    // The attacker group is the attacker's own side: the player node for player
                    // units, otherwise the opponent node.
                    if (attacker.team == Const.Team.Player)
                    {
                        tempNode = playerGroupAttackNode;
                    }
                    else { tempNode = opponentGroupAttackNode; }
                    break;
                case BattleParticleHandler.Parent.TargetGroup:
                    // The target group is the side opposite the attacker.
                    if (attacker.team == Const.Team.Player)
                    {
                        tempNode = opponentGroupAttackNode;
                    }
                    else { tempNode = playerGroupAttackNode; }
                    break;
            }

            return tempNode;
        }

        private GameObject GetNormalAttackEffectPrefab(Const.Affinity affinity)
        {
            string vfxPath = "Battle/Damage/melee_damage";
            switch (affinity)
            {
                // Melee and any affinity without its own case fall through to the melee damage
                // path.
                case Const.Affinity.Melee:
                default:
                    vfxPath = "Battle/Damage/melee_damage";
                    break;
                case Const.Affinity.Range:
                    vfxPath = "Battle/Damage/pierce_damage";
                    break;
                case Const.Affinity.Cavalry:
                    vfxPath = "Battle/Damage/smash_damage";
                    break;
            }

            GameObject obj = Resources.Load(vfxPath) as GameObject;
            return obj;
        }
    }
}
