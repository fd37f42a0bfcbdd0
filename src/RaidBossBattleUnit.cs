/*
 * Battle unit for a raid boss: soldier movement, soldier damage and affinity display are no-ops,
 * and attacks, hits and death play through a RaidBossCharacterAnimController found under the full
 * character. SetRaidBossCharacter looks that controller up, so it must succeed before
 * ResetAnimation, RevealFullCharacter, Attack, ProcessSoldierDamage, TakeDamageSide or
 * PlayDeadAnimation run. SetBattleCharacter binds the battle character whose HpPercentage the
 * proxy and the controller read back through GetCurrentBattleUnitHpPercent. OnRaidBossKilledCb and
 * OnHpChangedCb start as empty actions, so they can be invoked without subscribers.
 */
using System;
using System.Collections;
using BattleScene;
using BridaFen;
using BridaFen.Common;
using BridaFen.MVP;
using ThriftMasterData;
using UnityEngine;
using UnityEngine.UI;


public class RaidBossBattleUnit : BattleUnit {

	[SerializeField] Text raidBossNameLabel;
	[SerializeField] Text raidBossLevelLabel;

	public Action OnRaidBossKilledCb = ()=>{};
	public Action OnHpChangedCb = ()=>{};

	private RaidBossCharacterControllerReference rbCharacterControllerRef;

	public RaidBossCharacterAnimController rbCharController { get; private set; }

	void Awake()
	{
		outPos = gameObject.transform.localPosition;
		// inPos is the starting local position offset by unitMovement; MoveIn compares the unit's
		// position against it.
		inPos = outPos + unitMovement;
		BattleCharacterIndex = -1;
	}

	protected override void SetBattleCharacter(BattleCharacter character)
	{
		battleCharacter = character;
		battleCharacter.PropertyChanged -= BattleCharacterChanged;
		// Removing before adding keeps a single handler when the same character is set again.
		battleCharacter.PropertyChanged += BattleCharacterChanged;

		commander.UpdateUI(character, false);
		// The full character must be a RaidBossCharacterProxy for this HP hook to be set.
		var rbProxy = fullCharacter as RaidBossCharacterProxy;
		rbProxy.GetCurrentRaidBossHpPercent = GetCurrentBattleUnitHpPercent;

		// The position resets to fullCharacterP0 only when the character id actually changes.
		if (fullCharacter.CharacterId != battleCharacter.characterId)
		{
			fullCharacter.CharacterId = battleCharacter.characterId;
			fullCharacter.transform.localPosition = fullCharacterP0;
		}

		Reporting.RecordBattleCharacterSelectBreadcrumbs(battleCharacter.characterId);

		// Name and level come from the RaidBoss master data entry keyed by the battle character
		// id.
		var rbInfo = SuperNovaModelManager.Instance.Get<MasterData>().RaidBoss.TryGetValue(battleCharacter.characterId);
		raidBossNameLabel.text = BBLocalization.Get(rbInfo.Name);
		raidBossLevelLabel.text = rbInfo.DisplayLevel.ToString();
	}

	public void SetRaidBossCharacter(RaidBossAssetDefinition raidBossDefinition)
	{
		if (raidBossDefinition == null)
		{
			Log.Error( this,"Unable to set RaidBoss character controller because raidbossIdDefinition is null");
			return;
		}
		if (fullCharacter.colorController == null)
		{
			Log.Error( this,"Unable to set RaidBoss character controller  because commander's full character object is not set");
			return;
		}
		// The controller is looked up on the first successful call and cached for later ones.
		if (rbCharController == null)
		{
			rbCharController = fullCharacter.GetComponentInChildren<RaidBossCharacterAnimController>();
		}
		rbCharController.GetCurrentRaidBossHpPercentCb = GetCurrentBattleUnitHpPercent;
		rbCharController.Config(fullCharacter, raidBossDefinition);
	}

	private float GetCurrentBattleUnitHpPercent()
	{
		return battleCharacter.HpPercentage;
	}

	public void ResetAnimation()
	{
		rbCharController.PlayCharacterAnimation(string.Empty,false,true);
	}

	public IEnumerator RevealFullCharacter()
	{
		fullCharacter.transform.localScale = Vector3.one;
		// Vector3.back * 132 places the full character at local (0, 0, -132).
		fullCharacter.transform.localPosition = Vector3.back * 132;
		fullCharacter.Alpha = 1.0f;
		commander.Alpha = 0.0f;
		// Damage points are placed before the intro plays, and the full character is shown while
		// the commander is hidden.
		SetUpDamagePoints();
		yield return fullCharacter.StartCoroutine(rbCharController.PlayIntroAnimation());
	}


	/// <summary>
	/// Lets MoveIn be started from the component's context menu in the editor.
	/// </summary>
	[ContextMenu("Trigger MoveIn")]
	private void SimpleMoveIn()
	{
		StartCoroutine(MoveIn());
	}

	public override IEnumerator ShowAffinityAdvantage(Const.AffinityAdvantage advantage)
	{
		yield break;
	}

	public void SetUpDamagePoints()
	{
		// Looked up again on every call, under the prefab rather than under the full character.
		rbCharacterControllerRef = fullCharacter.Prefab.GetComponentInChildren<RaidBossCharacterControllerReference>();

		if (rbCharacterControllerRef != null)
		{
			// move damage text and particles up to point of RB
			damageTextParent.transform.position = rbCharacterControllerRef.DamagePoint.position;
			particleNode.transform.position = rbCharacterControllerRef.DamagePoint.position;

			// Setup the Skin changing callback
			rbCharController.onSkinChangeCb = rbCharacterControllerRef.UpdateObjectsPerSkin;
		}
		else
		{
			Log.Error(this,"Unable to set right positions for particle node and damage text for RB Character");
		}

	}

	public override IEnumerator MoveIn(Action callback = null)
	{
		isMoving = true;

		// Instead of animating, the prefab is reparented to the object tagged RBSpawnPoint and
		// centred on it; the local scale is captured first and restored because SetParent with
		// worldPositionStays true rewrites it to keep the world scale.
		if( inPos != gameObject.transform.localPosition )
		{
			GameObject rbSpawnPointReference = GameObject.FindGameObjectWithTag("RBSpawnPoint");
			Vector3 currentLocalScale = fullCharacter.Prefab.transform.localScale;
			fullCharacter.Prefab.transform.SetParent(rbSpawnPointReference.transform, true);
			fullCharacter.Prefab.transform.localPosition = Vector3.zero;
			fullCharacter.Prefab.transform.localScale = currentLocalScale;
		}

		isMoving = false;

		// call the callback if there is any
		if (callback != null)
		{
			callback();
		}
		// Finishes without waiting a frame, so the callback runs in the same frame as the call.
		yield break;
	}

	protected override void UnloadSoldiers()
	{
		return;
	}

	public override IEnumerator PlayDeadAnimation()
	{
		// The killed callback fires before the death animation starts; the sound and the particle
		// cleanup wait for the animation to finish.
		OnRaidBossKilledCb();
		yield return StartCoroutine(rbCharController.PlayDeathAnim());

		SoundManager.Instance.PlaySoundEffect(SoundManager.SoundEffect.BattleDeath);

		// clear particles before dying
		BBUtils.DestroyAllChildren(particleNode);
	}
	public override void SetSoldiersActive(float hpPercentage)
	{
		// no soldiers for RB Characters
	}

	public override IEnumerator Attack(ActiveSkill skill)
	{
		if( skill != null )
		{
			// Tells CommanderUseSkill whether this is the character's active skill; that coroutine
			// completes before the boss skill animation starts.
			bool isActiveSkill = battleCharacter.Character.ActiveSkillId == skill.Id;

			yield return StartCoroutine(CommanderUseSkill(isActiveSkill));
			yield return StartCoroutine(rbCharController.PlaySkillAnim(skill.Id));
		}
		else //basic attack
		{
			// Basic attacks play skill id 0.
			yield return StartCoroutine(rbCharController.PlaySkillAnim(0));
		}
	}

	public override IEnumerator MoveSoldiersForward()
	{
		yield break;
	}

	public override IEnumerator MoveSoldiersBack()
	{
		yield break;
	}

	protected override IEnumerator MoveSoldiersTo(Vector3 target)
	{
		yield break;
	}

	protected override float ProcessSoldierDamage()
	{
		StartCoroutine(rbCharController.PlayTakeDamageAnimation());
		// callback used for ui updates that need to occur when the character takes a hit from the player
		OnHpChangedCb();
		// The hit animation starts without being awaited, and no soldier damage is reported.
		return 0;
	}

	protected override void SetSoldierRemaining(float hpPercentage)
	{

	}
	public override IEnumerator ShowFullCharacter()
	{
		yield break;
	}

	protected override void SetSoldiers()
	{
		// no soldiers for raidBoss Characters
		return;
	}

	public IEnumerator TakeDamageSide(HpChange hpChange,int damageValue)
	{
		if (battleCharacter == null) yield break;
		
		// HP is updated before any animation, so the death check below uses the new value.
		int updatedHP = UpdateBattleCharacterHP(hpChange, battleCharacter);

		if( damageValue > 0 )
		{
			// The side-hit animation plays only for positive damage and is not awaited, while the
			// damage text is; its affinity advantage is computed from Const.Affinity.Empty against
			// the boss affinity.
			StartCoroutine(rbCharController.PlayTakeDamageSideAnimation());
		}
		yield return StartCoroutine( ShowDamageText( damageValue, BBUtils.GetAffinityAdvantage(Const.Affinity.Empty,GetBattleCharacter().affinity)));

		// HP of zero or below plays the full death sequence, including OnRaidBossKilledCb.
		if (updatedHP <= 0)
		{
			yield return StartCoroutine(PlayDeadAnimation());
		}
	}

}
