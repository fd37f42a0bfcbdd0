/*
 * Controls one side's unit slot in a battle: a commander view, a full-size character portrait and
 * a group of soldiers that slide in and out, attack, take damage and die. A BattleCharacter is
 * bound through AssignUnit or SetBattleCharacter, which subscribe to its PropertyChanged event so
 * the commander's HP, cooldown and buff displays refresh on their own; UnassignUnit, also reached
 * through Reset, removes that subscription and clears the slot. Awake caches the resting and
 * advanced positions, and the movement coroutines rely on them. Most actions are coroutines that
 * callers chain with StartCoroutine. TakeDamage clamps HP, marks soldiers dead in proportion to
 * the HP left, shows damage text or applies a buff, and plays the death sequence at zero HP.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using ThriftMasterData;
using Holoville.HOTween;

namespace BattleScene
{
    public class BattleUnit : MonoBehaviour
    {
        public Const.Team team;
        public float unitMoveTime = 0.7f;
        public float soldierMovementSpeed = 150f;
        /// <summary>
        /// Offset from the resting position to the advanced position used by MoveIn; Awake negates
        /// it for mirrored units.
        /// </summary>
        public Vector3 unitMovement;
        public Vector3 soldierMovement;
        /// <summary>
        /// Resting local position captured in Awake; MoveOut and FlyOut both tween back to it.
        /// </summary>
        private Vector3 outPos;
        private Vector3 inPos;
        private BattleCharacter battleCharacter;
        private Vector3 soldierOrigPos;
        private Vector3 soldierForwardPos;
        private GameObject soldiers;
        /// <summary>
        /// Rebuilt by the LoadSoldiers callback in SetSoldiers. List order decides which soldiers
        /// are marked dead first as HP falls, because the highest indices go first.
        /// </summary>
        private List<BattleSoldier> battleSoldiers = new List<BattleSoldier>();

        public GameObject damageTextParent;
        public BattleCommander commander;
        public BattleSoldierProxy soldierProxy;
        public GameObject particleNode;
        public GameObject damageTextPrefab;
        public CharacterProxy fullCharacter;
        public Vector3 fullCharacterMoveTo;

        /// <summary>
        /// True only when AssignUnit was asked to use the skill and the skill was ready at that
        /// moment; SetUseSkill can override it later.
        /// </summary>
        private bool useSkill;
        private System.Action<BattleUnit> onClick;

        private GameObject advantageAnimation;
        private Vector3 fullCharacterOrigScale;
        /// <summary>
        /// Saved in Awake so ShowFullCharacter can put the portrait back after shrinking it to
        /// zero.
        /// </summary>
        private Vector3 fullCharacterOrigLocaltion;

        void Awake()
        {
            // A unit mirrored by a negative x scale advances the opposite way, for example an
            // offset of (100,0,0) becomes (-100,0,0).
            if (gameObject.transform.localScale.x < 0)
            {
                unitMovement = unitMovement * (-1);
            }
            // Captured only once, so the resting position is wherever the unit sits when Awake
            // runs.
            outPos = gameObject.transform.localPosition;
            inPos = outPos + unitMovement;

            // Throws a NullReferenceException if the child object named "soldiers" is missing,
            // because .gameObject is read on a null result.
            soldiers = gameObject.transform.Find("soldiers").gameObject;
            soldierOrigPos = soldiers.transform.localPosition;
            soldierForwardPos = soldierOrigPos + soldierMovement;

            fullCharacterOrigScale = fullCharacter.transform.localScale;
            fullCharacterOrigLocaltion = fullCharacter.transform.localPosition;
        }

        // Update is called once per frame
        void Update()
        {
        }

        /// <summary>
        /// Passes the click to the callback registered with SetOnClick and does nothing when none
        /// is set.
        /// </summary>
        void OnClick()
        {
            if (onClick != null)
            {
                onClick(this);
            }
        }

        public void SetOnClick(System.Action<BattleUnit> cb)
        {
            onClick = cb;
        }

        /// <summary>
        /// Tweens from the current position to inPos over unitMoveTime with an ease-out curve.
        /// </summary>
        public IEnumerator MoveIn(System.Action callback = null)
        {
            Singleton<SoundManager>.Instance.PlaySoundEffect(SoundManager.SoundEffect.BattleSoldierMove);
            var parms = new TweenParms();
            parms.Prop("localPosition", inPos);
            parms.Ease(EaseType.EaseOutQuint);

            Tweener tweener = Holoville.HOTween.HOTween.To(gameObject.transform, unitMoveTime, parms);
            // Waiting on the tween means the callback fires only after the unit has arrived.
            yield return StartCoroutine(tweener.WaitForCompletion());
    
            if (callback != null)
            {
                callback();
            }
        }

        /// <summary>
        /// Same tween as MoveIn but eased in and without a sound, returning the unit to outPos.
        /// </summary>
        public IEnumerator MoveOut(System.Action callback = null)
        {
            var parms = new TweenParms();
            parms.Prop("localPosition", outPos);
            parms.Ease(EaseType.EaseInCubic);

            Tweener tweener = Holoville.HOTween.HOTween.To(gameObject.transform, unitMoveTime, parms);
            yield return StartCoroutine(tweener.WaitForCompletion());

            if (callback != null)
            {
                callback();
            }
        }

        /// <summary>
        /// Plays the commander's death animation, then the 0.2 s fly-out, then resets the commander
        /// UI, strictly in that order.
        /// </summary>
        public IEnumerator PlayDeadAnimation()
        {
            Singleton<SoundManager>.Instance.PlaySoundEffect(SoundManager.SoundEffect.BattleDeath);
            yield return StartCoroutine(commander.PlayDeadAnimation());
            yield return StartCoroutine( FlyOut() );

            commander.ResetUI();
        }

        /// <summary>
        /// Unlike MoveIn and MoveOut, the optional callback runs through HOTween's OnComplete hook
        /// rather than after the wait.
        /// </summary>
        public IEnumerator FlyOut(Holoville.HOTween.Core.TweenDelegate.TweenCallback callback = null)
        {
            var parms = new TweenParms();
			parms.Prop("localPosition", outPos);
			parms.Ease(EaseType.EaseOutCirc);
            if (callback != null)
            {
                parms.OnComplete(callback);
            }

            var tweener = Holoville.HOTween.HOTween.To(gameObject.transform, 0.2f, parms);
			yield return StartCoroutine(tweener.WaitForCompletion());
        }

        /// <summary>
        /// MoveOut is started but not awaited, so UnassignUnit runs at once while the slide-out
        /// plays. An empty slot skips the slide.
        /// </summary>
        public void Reset()
        {
            if (IsAssigned())
            {
                StartCoroutine(MoveOut());
            }
            UnassignUnit();
        }

        /// <summary>
        /// The useSkill argument only takes effect when the cooldown is 0 and the character has an
        /// active skill id above 0. For example, with a cooldown of 2, useSkill becomes false
        /// whatever was passed.
        /// </summary>
        public void AssignUnit(BattleCharacter battleCharacter, bool useSkill = false)
        {
            SetBattleCharacter(battleCharacter);
            battleCharacter.SetUnitAssignedTo(this);
            if (battleCharacter.SkillCooldown == 0 && battleCharacter.Character.ActiveSkillId > 0)
            {
                this.useSkill = useSkill;
                if (useSkill)
                {
                    Singleton<SoundManager>.Instance.PlaySoundEffect(SoundManager.SoundEffect.BattleSkillSelect);
                    commander.PlayChargeParticle();
                }
            }
            else
            {
                this.useSkill = false;
            }
        }

        /// <summary>
        /// Unsubscribing stops the old character's property changes from updating this slot's
        /// commander. The charge particle is stopped even when no character was assigned.
        /// </summary>
        public void UnassignUnit()
        {
            if (battleCharacter != null)
            {
                battleCharacter.SetUnitAssignedTo(null);
                battleCharacter.PropertyChanged -= BattleCharacterChanged;
            }
            battleCharacter = null;
            commander.StopChargeParticle();
        }

        /// <summary>
        /// Needs an assigned character. Only real commanders get the animation: the commander is
        /// hidden, the portrait slides by fullCharacterMoveTo, then it fades and shrinks to the
        /// origin while the commander fades back in.
        /// </summary>
        public IEnumerator ShowFullCharacter()
        {
            if (battleCharacter.Character.RealCommander)
            {
                commander.Alpha = 0;
                float appearDuration = .5f;
                float delay = 0f;
                float disappearDuration = .5f;
                TweenParms parms = new TweenParms();
                // The third argument marks the move as relative in HOTween, so fullCharacterMoveTo
                // is an offset from the current position.
                parms.Prop("localPosition", fullCharacterMoveTo, true);
                parms.Ease(EaseType.EaseOutCubic);
                yield return StartCoroutine(Holoville.HOTween.HOTween.To(fullCharacter.transform, appearDuration, parms).WaitForCompletion());

                yield return new WaitForSeconds(delay);

                var colorParms = new TweenParms();
                colorParms.Prop("Alpha", 0f);
                // These two fades are not awaited; they run alongside the shrink tween below and
                // finish halfway through it.
                Holoville.HOTween.HOTween.To(fullCharacter, disappearDuration / 2, colorParms);
                var commanderParms = new TweenParms();
                commanderParms.Prop("Alpha", 1f);
                Holoville.HOTween.HOTween.To(commander, disappearDuration / 2, commanderParms);

                parms = new TweenParms();
                parms.Prop("localPosition", Vector3.zero);
                parms.Prop("localScale", Vector3.zero);
                yield return StartCoroutine(Holoville.HOTween.HOTween.To(fullCharacter.transform, disappearDuration, parms).WaitForCompletion());
            }

            // The portrait is restored for every character, including ones that skipped the
            // animation, so the next call starts from the saved scale and position at full alpha.
            fullCharacter.Empty();
            fullCharacter.Alpha = 1;
            fullCharacter.transform.localScale = fullCharacterOrigScale;
            fullCharacter.transform.localPosition = fullCharacterOrigLocaltion;
        }

        public void SetBattleCharacter(BattleCharacter character)
        {
            battleCharacter = character;
            // Removing the handler before adding it keeps a single subscription when the same
            // character is set more than once.
            battleCharacter.PropertyChanged -= BattleCharacterChanged;
            battleCharacter.PropertyChanged += BattleCharacterChanged;
            commander.UpdateUI(character);

            // SetSoldierRemaining and SetSoldiersActive below work on whatever battleSoldiers
            // holds once this call returns.
            SetSoldiers();
            float curHpPercentage = battleCharacter.GetHpPercentage();
            SetSoldierRemaining(curHpPercentage);
            SetSoldiersActive(curHpPercentage);
            foreach (BattleSoldier soldier in battleSoldiers)
            {
                if (soldier.IsDead())
                {
                    soldier.DoDeadAnimation();
                }
                else
                {
                    soldier.DoIdleAnimation();
                }
            }

            fullCharacter.CharacterId = character.characterId;
        }

        public BattleCharacter GetBattleCharacter()
        {
            return battleCharacter;
        }

        public bool IsAssigned()
        {
            return battleCharacter != null;
        }

        public bool IsDead()
        {
            // An empty slot counts as dead.
            if (battleCharacter == null)
            {
                return true;
            }

            return battleCharacter.IsDead();
        }

        /// <summary>
        /// With a skill, it plays the commander's cast particle. Otherwise every living soldier
        /// attacks, and the coroutine waits half of the fixed 0.6 s, i.e. 0.3 s.
        /// </summary>
        public IEnumerator Attack(ActiveSkill skill)
        {
            if (skill != null)
            {
                yield return StartCoroutine(CommanderUseSkill());
            }
            else
            {
                //soldier attack
                float secondsToWait = ProcessSoldierAttack();
                yield return new WaitForSeconds(secondsToWait / 2);
            }
        }

        public IEnumerator MoveSoldiersForward()
        {
            yield return StartCoroutine(MoveSoldiersTo(soldierForwardPos));
        }

        public IEnumerator MoveSoldiersBack()
        {
            yield return StartCoroutine(MoveSoldiersTo(soldierOrigPos));
        }

        /// <summary>
        /// Negative damage heals, because UpdateBattleCharacterHP caps at hpMax and ShowDamageText
        /// uses the healing color. Soldier hit animations play only for positive damage. A buff
        /// replaces the damage text, and the attacker must have a character for the affinity
        /// lookup.
        /// </summary>
        public IEnumerator TakeDamage(BattleUnit attacker, int damage, ActiveSkill skill, BattleBuff newBuff)
        {
            if (battleCharacter == null)
            {
                yield break;
            }

            UpdateBattleCharacterHP(damage);

            if (damage > 0)
            {
                ProcessSoldierDamage();
            }

            if (newBuff != null)
            {
                battleCharacter.AddBattleBuff(newBuff);
            }
            else
            {
                yield return StartCoroutine(ShowDamageText(damage,
                BBUtils.GetAffinityAdvantage(attacker.GetBattleCharacter().affinity, GetBattleCharacter().affinity)));
            }

			// Death is checked after the number has been shown, so the text plays before the death
			// sequence.
			if (battleCharacter.HPCurrent <= 0)
			{
				yield return StartCoroutine(PlayDeadAnimation());
			}
		}

        /// <summary>
        /// Only Strong and Weak load a prefab; any other value leaves an existing animation in
        /// place. A new animation replaces the old one under the commander's affinity icon, and the
        /// coroutine yields a single frame.
        /// </summary>
        public IEnumerator ShowAffinityAdvantage(Const.AffinityAdvantage advantage)
        {
            GameObject prefab = null;
            switch (advantage)
            {
                case Const.AffinityAdvantage.Strong:
                    prefab = Resources.Load("Battle/Animation/affinity_advantage") as GameObject;
                    break;
                case Const.AffinityAdvantage.Weak:
                    prefab = Resources.Load("Battle/Animation/affinity_disadvantage") as GameObject;
                    break;
            }

            if (prefab != null)
            {
                HideAffinityAdvantage();
                advantageAnimation = Instantiate(prefab) as GameObject;
                advantageAnimation.transform.parent = commander.GetAffinityIcon().transform;
                advantageAnimation.transform.localPosition = Vector3.zero;
                advantageAnimation.transform.localScale = Vector3.one;
                advantageAnimation.SetActive(true);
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

        private void UpdateBattleCharacterHP(int damage)
        {
            // Clamped to the range 0 to hpMax. For example, HP 50 with damage 80 gives 0, and HP
            // 90 of 100 with damage -30 gives 100.
            int hpFinal = battleCharacter.HPCurrent - damage;
            if (hpFinal < 0)
            {
                hpFinal = 0;
            }
            else if (hpFinal > battleCharacter.hpMax)
            {
                hpFinal = battleCharacter.hpMax;
            }
            battleCharacter.HPCurrent = hpFinal;
        }

        /// <summary>
        /// Picks the success or failure prefab and clip, waits for the clip's length as reported by
        /// AnimationHandler, then destroys it. On success, a particle is also spawned and removed
        /// after 1.5 s on its own timer.
        /// </summary>
        public IEnumerator PlayCaptureAnimation(bool success)
        {
            Singleton<SoundManager>.Instance.PlaySoundEffect(SoundManager.SoundEffect.BattleCapture);
            string path    = "cutin/capture/capture_failed";
            string animationName = "capture_fail";
            if (success)
            {
                path    = "cutin/capture/capture_success";
                animationName = "capture";
            }
            GameObject prefab   = LoadPrefab(path);
            GameObject animation = (GameObject) Instantiate(prefab);
            animation.transform.parent = commander.GetParticleNode().transform;

            
            var handler = animation.GetComponent<AnimationHandler>();
            var duration = handler.GetAnimationDuration(animationName);
            // The prefab's AnimationHandler supplies its own placement under the particle node.
            animation.transform.localPosition = handler.position;
            animation.transform.localScale = handler.scale;
            animation.SetActive(true);

            if (success)
            {
                GameObject particlaPrefab   = LoadPrefab("cutin/capture/capture_particle");
                GameObject particle = (GameObject) Instantiate(particlaPrefab);
                particle.transform.parent = commander.GetParticleNode().transform;
                particle.transform.localPosition =  new Vector3(0.0f, 0.0f, 0.0f);
                particle.transform.localScale =  new Vector3(1.0f, 1.0f, 1.0f);
                particle.transform.localRotation =  new Quaternion(0.0f, 0.0f, 0.0f, 0.0f);
                particle.SetActive(true);
                StartCoroutine(WaitAndDestroy(particle, 1.5f));
            }

            yield return new WaitForSeconds(duration);
            Destroy(animation);

            yield return null;
        }

        /// <summary>
        /// Writes HP without clamping and is ignored when the slot is empty.
        /// </summary>
        public void SetCurHP(int hp)
        {
            if (battleCharacter != null)
            {
                battleCharacter.HPCurrent = hp;
            }
        }

        public int GetCurHP()
        {
            if (battleCharacter != null)
            {
                return battleCharacter.HPCurrent;
            }
            // An empty slot reports 0 HP.
            return 0;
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

        public void UpdateBattleBuffs()
        {
            // Needs an assigned character; passes the BattleManager update for this team and
            // character id.
            battleCharacter.UpdateBattleBuffs(BattleManager.GetUnitUpdate(team, battleCharacter.id));
        }
 
        private IEnumerator CommanderUseSkill()
        {
            yield return StartCoroutine(commander.PlayCastParticle());
        }

        /// <summary>
        /// Negative damage is shown as healing, for example -25 appears as "25" in HealingColor.
        /// Zero shows "0" in the same-affinity color. Positive damage is colored by affinity
        /// advantage.
        /// </summary>
        private IEnumerator ShowDamageText(int damage, Const.AffinityAdvantage advantage)
        {
            var textColor = Const.AffinitySameColor;
            string textToShow = "" + damage;
            if (damage < 0)
            {
                textColor = Const.HealingColor;
                textToShow = "" + -damage;
            }
            else if (damage > 0)
            {
                switch (advantage)
                {
                    case Const.AffinityAdvantage.Normal:
                        textColor = Const.AffinitySameColor;
                        break;
                    case Const.AffinityAdvantage.Strong:
                        textColor = Const.AffinityStrongColor;
                        break;
                    case Const.AffinityAdvantage.Weak:
                        textColor = Const.AffinityWeakColor;
                        break;
                }
            }

            DamageText dmgTxt = InstantiateText(textToShow, textColor);
            yield return StartCoroutine(dmgTxt.AnimateMovement());
        }

        private DamageText InstantiateText(string text, Color color)
        {
            GameObject textObj = Instantiate(damageTextPrefab) as GameObject;
            textObj.transform.parent = damageTextParent.transform;
            textObj.transform.localPosition = Vector3.zero;
            textObj.transform.localScale = Vector3.one;
            textObj.SetActive(true);

            DamageText dmgTxt = textObj.transform.GetComponent<DamageText>();
            dmgTxt.SetTextWithColor(text, color);

            return dmgTxt;
        }

        /// <summary>
        /// Moves the object at speed units per second, for example 150 units at 60 fps is 2.5 units
        /// per frame. MoveTowards lands exactly on the target, so the equality test ends the loop.
        /// </summary>
        IEnumerator MoveObjectTo(GameObject obj, Vector3 target, float speed)
        {
            while (obj.transform.localPosition != target)
            {
                obj.transform.localPosition = Vector3.MoveTowards(obj.transform.localPosition,
                    target, speed * Time.deltaTime);
                yield return null;
            }
        }

        private IEnumerator MoveSoldiersTo(Vector3 target)
        {
            yield return StartCoroutine(MoveObjectTo(soldiers, target, soldierMovementSpeed));
        }

        private float ProcessSoldierAttack()
        {
            float animdur = 0.6f;

            foreach (BattleSoldier soldier in battleSoldiers)
            {
                if (!soldier.IsDead())
                {
                    soldier.DoAttackAnimation();
                }
            }

            // A fixed duration that does not depend on the animations themselves.
            return animdur;
        }

        /// <summary>
        /// Animates the living soldiers before re-marking the dead from the new HP, so soldiers
        /// that die in this hit still play their hit animation. TakeDamage ignores the returned
        /// duration.
        /// </summary>
        private float ProcessSoldierDamage()
        {
            float animdur = 0.6f;

            foreach (BattleSoldier soldier in battleSoldiers)
            {
                if (!soldier.IsDead())
                {
                    soldier.DoDamageAnimation();
                }
            }

            float curHpPercentage = battleCharacter.GetHpPercentage();
            SetSoldierRemaining(curHpPercentage);
            return animdur;
        }

        private void SetSoldierRemaining(float hpPercentage)
        {
            int count = battleSoldiers.Count;
            // Rounds up, so any positive HP keeps at least one soldier alive. For example, 10
            // soldiers at 0.5 HP gives ceil(5) - 1 = 4, so indices 0 to 4 live and 5 to 9 are
            // dead. At 0 HP, lastIndex is -1 and all are dead.
            int lastIndex = Mathf.CeilToInt(count * hpPercentage) - 1;   // last index remaining
            int index = 0;
            foreach (BattleSoldier soldier in battleSoldiers)
            {
                soldier.SetDead((index > lastIndex));
                index++;
            }
        }

        private void SetSoldiersActive(float hpPercentage)
        {
            int count = battleSoldiers.Count;
            // Truncates and compares with <=, so one soldier past the living ones stays visible.
            // For example, 10 soldiers at 0.5 gives indices 0 to 5 active with index 5 dead; at 0
            // HP index 0 stays active, and at full HP all are active.
            int lastIndex = (int)(count * hpPercentage);   // last index remaining
            int index = 0;
            foreach (BattleSoldier soldier in battleSoldiers)
            {
                soldier.SetActive((index <= lastIndex));
                index++;
            }
        }

        private void SetSoldiers()
        {
            // The callback clears the list and wraps each loaded object in a BattleSoldier,
            // replacing the previous character's soldiers.
            soldierProxy.LoadSoldiers(GetSoldierAssetPath(), team, 
                soldiers => {
                    battleSoldiers.Clear();
                    foreach (var solder in soldiers) {
                        battleSoldiers.Add(new BattleSoldier(solder));
                    }
                });
        }

        private string GetSoldierAssetPath()
        {
            var race = battleCharacter.Character.Race;
            var affinity = battleCharacter.affinity.ToString();
            var loc = "front";
            // The player team loads the back-facing soldier prefab, giving a file name of
            // back_ab.prefab; every other team uses front_ab.prefab.
            if (team == Const.Team.Player)
            {
                loc = "back";
            }

            string path = string.Format("Assets/AssetBundles/Battle/Soldier/{0}/{1}/{2}_ab.prefab", race, affinity, loc);
            return path;
        }

        private void BattleCharacterChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "HPCurrent")
            {
                StartCoroutine(commander.UpdateHP(battleCharacter));
            }
            else if (e.PropertyName == "SkillCooldown")
            {
                // Enemies show the charge particle as soon as their skill is ready. For the
                // player, the particle starts in AssignUnit when the skill is chosen.
                if (battleCharacter.SkillCooldown == 0 && battleCharacter.Character.ActiveSkillId > 0 && team==Const.Team.Enemy)
                {
                    commander.PlayChargeParticle();
                }
                StartCoroutine(commander.UpdateSkillCooldown(battleCharacter));
            }
            else if (e.PropertyName == "Buffs")
            {
                StartCoroutine(commander.UpdateBuffIcons(battleCharacter));
            }
        }

        IEnumerator WaitAndDestroy(GameObject obj, float wait)
        {
            yield return new WaitForSeconds(wait);
            Destroy(obj);
        }

        GameObject LoadPrefab(string path)
        {
            // Returns null when the resource is missing or is not a GameObject.
            return Resources.Load(path) as GameObject;
        }
    }
}
