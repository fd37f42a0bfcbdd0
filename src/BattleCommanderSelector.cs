/*
 * Drives one commander card in the battle UI. It binds a BattleCharacter and mirrors that
 * character's property changes into the commander and stats components. It turns pointer gestures
 * into selection requests: pointer-down records a start position, pointer-up classifies the drag
 * as a swipe or a tap, and OnClick then acts on the flag left in canTriggerClick. Selection goes
 * through the select and deselect callbacks passed to Init, and either callback can refuse it. As
 * an IBattleActor, the card handles TakeDamage by shaking, updating HP and buffs, then playing
 * floating text and the death routine in order.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using BridaFen.MVP;
using ThriftMasterData;
using Holoville.HOTween;
using System.ComponentModel;

public class BattleCommanderSelector : MonoBehaviour, IPointerUpHandler, IPointerDownHandler, IBattleActor
{
	/// <summary>
	/// Minimum upward drag, in screen coordinates, for a release to count as a swipe rather than a
	/// tap.
	/// </summary>
	const float yThreshold = 50f;
	/// <summary>
	/// Duration in seconds shared by the show/hide slide and the damage shake.
	/// </summary>
	public const float ShowAnimatedTime = 0.3f;

	[SerializeField] private BattleCommanderStatsComponent commanderStats;
	[SerializeField] private BattleCommanderComponent commanderComponent;
	[SerializeField] private BattleBoostComponent boostComponent;
	[SerializeField] private GameObject content;
	[SerializeField] private Vector3 offScreenPosition = new Vector3(0f,0f,0f);
	[SerializeField] private bool touchEnabled;
	[SerializeField] private GameObject battleParticleNode;

	[SerializeField] private GameObject damageTextPrefab;
	[SerializeField] private GameObject damageTextParent;

	private Vector2 touchBeginPos;
	/// <summary>
	/// Resting position of content, captured in Awake; Show, ShowAnimated and Reset all return the
	/// card here.
	/// </summary>
	private Vector3 origPosition = new Vector3(0f,0f,0f);

	[SerializeField] private Vector3 commanderSkillReadyOffset = new Vector3 (0f, 10f, 0f);

	private Vector3 commanderOrigPosition;
	private Vector3 commanderSkillReadyPosition;

	public bool Selected { get; private set; }
	private BattleCharacter battleCharacter;
	/// <summary>
	/// Set by TriggerSwipe on release and consumed by OnClick; a tap only changes selection while
	/// this is true.
	/// </summary>
	private bool canTriggerClick = false;
	private Const.Team team;

	public int BattleCharacterIndex { get; set; }
	/// <summary>
	/// Receives this selector and whether the request came from a swipe (skill use); returning
	/// false leaves the card unselected.
	/// </summary>
	private Func<BattleCommanderSelector, bool, bool> selectAction;
	private Func<BattleCommanderSelector, bool> deselectAction;

	/// <summary>
	/// Touch is ignored when disabled in the inspector, when no character is bound, or when the
	/// bound character is dead.
	/// </summary>
	private bool IsTouchValid 
	{
		get 
		{
			return touchEnabled && (battleCharacter != null) && !(battleCharacter.IsDead);
		}
	}
	/// <summary>
	/// While the character has rage, OnClick ignores taps, but swipes still reach OnSelectClick.
	/// </summary>
	private bool IsAuto 
	{
		get 
		{
			return (battleCharacter != null) && battleCharacter.HasRage;
		}
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		if (IsTouchValid)
		{
			touchBeginPos = eventData.position;
		}
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		if (IsTouchValid)
		{
			Vector2 touchEndPos = eventData.position;
			TriggerSwipe (touchEndPos - touchBeginPos);
			touchBeginPos = Vector2.zero;
		}
	}

	// Use this for initialization
	void Awake ()
	{
		// Positions are cached here, before anything moves the card, so later hides and resets
		// have a fixed home. The skill-ready pose is the original plus commanderSkillReadyOffset,
		// e.g. the default (0,10,0) lifts the commander 10 units.
		origPosition  = content.transform.localPosition;
		commanderOrigPosition = this.commanderComponent.transform.localPosition;
		commanderSkillReadyPosition = this.commanderOrigPosition + commanderSkillReadyOffset;

		commanderComponent.OnShowSkillReady += () => {
			commanderComponent.transform.localPosition = this.commanderSkillReadyPosition;
		};

		commanderComponent.OnHideSkillReady += () => {
			commanderComponent.transform.localPosition = this.commanderOrigPosition;
		};
	}

	/// <summary>
	/// Selection needs the callbacks and IsTouchValid needs a character, so touch does nothing
	/// useful before this runs. A null character leaves any previously bound one in place.
	/// </summary>
	public void Init(BattleCharacter battleCharacter, int index, Const.Team _team, Func<BattleCommanderSelector, bool, bool> onSelect = null, Func<BattleCommanderSelector, bool> onDeselect = null)
	{
		team = _team;
		selectAction = onSelect;
		deselectAction = onDeselect;

		SetBattleCharacter(battleCharacter);
		
		BattleCharacterIndex = index;
	}
	
	public void Reset()
	{
		content.transform.localPosition = origPosition;
		// Does not call the deselect callback; it only clears the flag and puts the card back at
		// origPosition.
		Selected = false;
	}

	public bool HasCharacterAssigned()
	{
		return battleCharacter != null;
	}

	private void SetBattleCharacter(BattleCharacter character)
	{
		if (character == null)
		{
			return;
		}
		battleCharacter = character;

		// Removing the handler before adding it keeps a repeated bind of the same character from
		// subscribing twice.
		battleCharacter.PropertyChanged -= BattleCharacterChanged;
		battleCharacter.PropertyChanged += BattleCharacterChanged;
		battleCharacter.SetAssignedSelector(this);

		commanderComponent.UpdateUI(character);
		commanderStats.UpdateStats(battleCharacter);
	}

	public void ShowStatsMultiplier()
	{
		commanderComponent.SetStatsMultiplier(battleCharacter.Character, true);
	}


	public BattleCharacter GetBattleCharacter()
	{
		return battleCharacter;
	}
	
	/// <summary>
	/// Selecting only flips the flag, while deselecting goes through Reset so the card position is
	/// restored too. A call that matches the current state does nothing.
	/// </summary>
	public void SetSelected(bool selected)
	{
		if (selected)
		{
			if (!Selected)
			{
				Selected = true;
			}
		}
		else
		{
			if (Selected)
			{
				Reset();
			}
		}
	}

	public void Show(bool flag)
	{
		content.transform.localPosition = flag ? origPosition : offScreenPosition;
	}

	/// <summary>
	/// With forceStartPosition the card first jumps to the opposite end, so the full slide always
	/// plays. If the card already sits at the target, no tween starts and the coroutine ends at
	/// once. Showing eases out and hiding eases in.
	/// </summary>
	public IEnumerator ShowAnimated(bool flag, bool forceStartPosition = false)
	{
		Vector3 targetPosition = flag ? origPosition : offScreenPosition;
		
		if(forceStartPosition)
		{
			content.transform.localPosition = flag ? offScreenPosition : origPosition;
		}

		if(content.transform.localPosition != targetPosition)
		{
			var tweenPorperties = new TweenParms().Prop("localPosition", targetPosition);
			tweenPorperties.Ease(flag ? EaseType.EaseOutCubic : EaseType.EaseInCubic);
			var tweener = HOTween.To(content.transform, ShowAnimatedTime, tweenPorperties);
			yield return StartCoroutine(tweener.WaitForCompletion());

		}
	}

#region Character Effects

	/// <summary>
	/// Dispatches on the property name to refresh only the affected part of the commander view, but
	/// recomputes the stats panel for every change, including names not listed here.
	/// </summary>
	private void BattleCharacterChanged(object sender, PropertyChangedEventArgs e)
	{
		if (e.PropertyName == "HPCurrent")
		{
			StartCoroutine(commanderComponent.UpdateHP(battleCharacter));
		}
		else if (e.PropertyName == "SkillCooldown")
		{
			commanderComponent.UpdateSkillCooldown(battleCharacter);
		}
		else if (e.PropertyName == "Buffs")
		{
			commanderComponent.UpdateBuffIcons(battleCharacter);
		}

		commanderStats.UpdateStats(battleCharacter);
	}

#endregion

#region Selection

	/// <summary>
	/// An upward drag of at least yThreshold, e.g. from y=100 to y=160, is a swipe. If the tutorial
	/// blocks swipes, it is downgraded to an armed click; otherwise the tutorial is notified and
	/// selection is requested with skill use. Shorter or downward drags arm the click only when the
	/// tutorial allows clicks, and the |= keeps an earlier arming.
	/// </summary>
	private void TriggerSwipe(Vector2 swipe)
	{
		if (swipe.y >= BattleCommanderSelector.yThreshold)
		{
			if(!Singleton<TutorialController>.Instance.IsSwipeEnabled)
			{
				Log.Info("Tutorial disabling swipe");
				this.canTriggerClick = true;
			}
			else
			{
				Singleton<TutorialController>.Instance.Swipe();
				this.canTriggerClick = false;
				OnSelectClick(true);
			}
		}
		else 
		{
			this.canTriggerClick |= Singleton<TutorialController>.Instance.IsClickEnabled;		
		}
	}

	/// <summary>
	/// Toggles selection, then disarms the click; while the character is on auto the armed flag is
	/// left as it is.
	/// </summary>
	public void OnClick()
	{
		if(canTriggerClick && !(IsAuto))
		{
			if(Selected)
			{
				OnDeselectClick();
			}
			else
			{
				OnSelectClick(false);
			}
			this.canTriggerClick = false;
		}
	}
	
	/// <summary>
	/// Dead characters cannot be selected, and with no select callback nothing is ever selected.
	/// </summary>
	private void OnSelectClick(bool useSkill)
	{
		if(battleCharacter.IsDead)
		{	
			return;
		}

		if (!Selected)
		{
			if (selectAction != null)
			{
				if (selectAction(this, useSkill))
				{
					SetSelected(true);
				}
			}
		}

	}
	
	/// <summary>
	/// The character is told about the deselect only after the callback accepts it.
	/// </summary>
	public void OnDeselectClick()
	{
		if (Selected)
		{
			if (deselectAction != null)
			{
				if (deselectAction(this))
				{
					SetSelected(false);
					battleCharacter.TriggerSelectorDeselect();
				}
			}
		}
	}

	/// <summary>
	/// Clears the selection without consulting the deselect callback or notifying the character.
	/// </summary>
	public void OnUnitDeselect()
	{
		SetSelected(false);
	}

	public void SetHaloColor (Color color)
	{
		commanderComponent.SetHaloColor(color);
	}

	public void ResetHaloColor ()
	{
		commanderComponent.ResetHaloColor();
	}

#endregion
#region UpperLayers

	public void ShowBoost(string iconName, float boost)
	{
		boostComponent.ShowBoost(iconName, boost);
		boostComponent.gameObject.SetActive(true);
	}

	public void HideBoost()
	{
		// Seems that boosts are sometimes null at the end of battle
		if(boostComponent != null && boostComponent.gameObject != null)
		{
			boostComponent.gameObject.SetActive(false);
		}
	}

	public void ShowRaceAndAffinityIcons(bool showRaceIcon, bool showAffinityIcon)
	{
		StartCoroutine (commanderComponent.ShowRaceAndAffinityIcons (showRaceIcon, showAffinityIcon));
	}
#endregion
#region DamageText

	/// <summary>
	/// Healing arrives as negative damage and is shown by absolute value, e.g. -120 prints "120" in
	/// the healing color. Zero uses the neutral color, and positive damage is colored by affinity
	/// advantage.
	/// </summary>
	private IEnumerator  ShowDamageText(int damage, Const.AffinityAdvantage advantage)
	{
		Color color = Const.AffinitySameColor;
		string textToShow = Mathf.Abs (damage).ToString ();
		
		if (damage < 0)
		{
			color = Const.HealingColor;
		}
		else if (damage == 0)
		{
			color = Const.AffinitySameColor;
		}
		else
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

	public IEnumerator ShowMissText(ActiveSkillEffectWrapper skillEffect)
	{
		// A buff effect shows the fail text; any other effect, or a null one, shows the miss text.
		string text = (skillEffect != null && skillEffect.IsBuffEffect) ? BBLocalization.Get("battle_skill_fail") : BBLocalization.Get ("battle_skill_miss");
		yield return StartCoroutine(ShowTextOnChar(text, Const.MissColor));
	}
	
	private IEnumerator ShowTextOnChar(string text, Color color)
	{
		DamageText dmgTxt = InstantiateText(text, color);
		
		yield return StartCoroutine(dmgTxt.AnimateMovement());
	}
	
	private DamageText InstantiateText(string text, Color color)
	{
		// Each call creates a new text object under damageTextParent with scale and position
		// reset, and gives its whole hierarchy the parent's layer.
		var textObj = (GameObject)GameObject.Instantiate(damageTextPrefab);
		DamageText dmgText = textObj.transform.GetComponent<DamageText>();
		textObj.transform.SetParent(damageTextParent.transform);
		textObj.transform.localScale = Vector3.one;
		textObj.transform.localPosition = Vector3.zero;
		
		textObj.SetActive(true);
		dmgText.SetTextWithColor(text, color);
		
		Extensions.SetLayerRecursively(dmgText.gameObject, damageTextParent.gameObject.layer);
		
		return dmgText;
	}
#endregion
	/// <summary>
	/// Clears the particle node, disables the commander UI and refreshes it in its dead state, then
	/// yields a single frame.
	/// </summary>
	public IEnumerator PlayDeadAnimation()
	{
		Singleton<SoundManager>.Instance.PlaySoundEffect(SoundManager.SoundEffect.BattleDeath);
		BBUtils.DestroyAllChildren(this.battleParticleNode);
		commanderComponent.SetUIEnable(false);
		commanderComponent.UpdateUI (battleCharacter, false);

		yield return null;
	}
#region Battle Skill Specials

	private IEnumerator ShowEvadeText()
	{
		string text = BBLocalization.Get("battle_evade");
		yield return StartCoroutine(ShowTextOnChar(text, Const.EvadeColor));
	}

	private IEnumerator ShowImmuneText()
	{
		string text = BBLocalization.Get("battle_skill_immune");
		yield return StartCoroutine(ShowTextOnChar(text, Const.EvadeColor));
	}

	/// <summary>
	/// Evade, immune and cooldown feedback play one after another, each only when flagged.
	/// </summary>
	private IEnumerator ShowSkillSpecialAnims(BattleActionEffect action)
	{
		if (action.evaded)
		{
			yield return StartCoroutine(ShowEvadeText());
		}

		if (action.immune)
		{
			yield return StartCoroutine(ShowImmuneText());
		}

		// Show cooldown change
		if (action.cooldnDelta != 0)
		{
			yield return StartCoroutine(PlaySkillCooldownChangeAnim(action.cooldnDelta));
		}
	}

	/// <summary>
	/// The new cooldown is clamped at zero: a cooldown of 2 with delta -3 becomes 0 and plays the
	/// decrease animation with 0. A zero delta plays nothing.
	/// </summary>
	private IEnumerator PlaySkillCooldownChangeAnim(int cooldownDelta)
	{
		// Return early if no skill assigned
		if (battleCharacter.Character.ActiveSkillId <= 0)
		{
			yield break;
		}

		// Calculate new value and update view
		this.battleCharacter.SkillCooldown = System.Math.Max(cooldownDelta + battleCharacter.SkillCooldown, 0);
		if (cooldownDelta > 0)
		{
			yield return StartCoroutine(commanderComponent.PlaySkillCooldownInc(this.battleCharacter.SkillCooldown));
		}
		else if (cooldownDelta < 0)
		{
			yield return StartCoroutine(commanderComponent.PlaySkillCooldownDec(this.battleCharacter.SkillCooldown));
		}

	}

#endregion

	/// <summary>
	/// A selector with no bound character counts as dead.
	/// </summary>
	public bool IsDead
	{
		get
		{
			return battleCharacter == null || battleCharacter.IsDead;
		}
	}

	/// <summary>
	/// On success the shake starts without being awaited, so it runs alongside what follows. That
	/// is the HP update, buff update and special animations, then damage text, then the death
	/// routine if HP reached zero, in that order. On failure, a miss text is shown only when a
	/// skill effect is given.
	/// </summary>
	public IEnumerator TakeDamage(BattleUnit attacker, HpChange hpChange, int damageValue, bool success, ActiveSkillEffectWrapper skillEffect = null, BattleActionEffect action = null)
	{
		if (battleCharacter == null)
		{
			yield break;
		}
		if (success)
		{
			if (damageValue > 0)
			{
				// Shake height scales with damage as a share of max HP, capped at 200: hpMax 1000
				// and damage 250 give 200*250/1000 = 50 in integer math. When the shake completes,
				// content is snapped to the zero vector.
				int brunt = damageValue <= this.battleCharacter.hpMax ? ((200 * damageValue) / this.battleCharacter.hpMax) : 200;
				var tweenPorperties = new TweenParms().Prop("localPosition", new Vector3(0f, brunt, 0f), true)
					.OnComplete(() => { content.transform.localPosition = Vector3.zero; });
				var tweener = HOTween.Shake(content.transform, ShowAnimatedTime, tweenPorperties, 20f, 0.12f);
				StartCoroutine(tweener.WaitForCompletion());
			}

			// Update HP
			var updatedHP = BattleUnit.UpdateBattleCharacterHP(hpChange, this.battleCharacter);

			bool showDamage = true;
			if (action != null)
			{
				showDamage = BattleUnit.ShouldShowDamageText (action, damageValue);
				BattleUnit.UpdateBuffs(action, this.battleCharacter);
				yield return StartCoroutine(ShowSkillSpecialAnims(action));
			}

			if (showDamage)
			{
				// The attacker's character is needed to pick the affinity color, so the text is
				// skipped when the attacker has none.
				BattleCharacter attackerBattleChar = attacker.GetBattleCharacter ();
				if (attackerBattleChar != null)
				{
					yield return StartCoroutine(ShowDamageText (damageValue, BBUtils.GetAffinityAdvantage (attackerBattleChar.affinity, GetBattleCharacter ().affinity)));
				}
			}

			if (updatedHP <= 0)
			{
				yield return StartCoroutine(PlayDeadAnimation());
			}
		}
		else if (skillEffect != null)
		{
			yield return StartCoroutine (ShowMissText (skillEffect));
		}
	}

	public GameObject GetParticleNode()
	{
		return battleParticleNode;
	}

	public Const.Team GetTeam()
	{
		return this.team;
	}
}
