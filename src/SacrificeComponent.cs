/*
 * Shows the four soul sacrifice slots (HP, attack, defense, wisdom) for the model's current
 * character. Init subscribes UpdateUI to character changes when a model exists and gives every
 * slot the same click handler. That handler forwards clicks only for an interactive model.
 * UpdateUI shows the slots only when the character has awakening data. It then gives each slot a
 * state built from the gamer's matching souls and the soul already unlocked for that stat.
 */
using UnityEngine;
using ThriftMasterData;
using BridaFen.Common;

public class SacrificeComponent : MonoBehaviour 
{
	[SerializeField] private SacrificeSoulSlot hpSlot;
	[SerializeField] private SacrificeSoulSlot attackSlot;
	[SerializeField] private SacrificeSoulSlot defenseSlot;
	[SerializeField] private SacrificeSoulSlot wisdomSlot;
	[SerializeField] private GameObject cannotAwake;

	private CommanderDetailModel _model;
	private event System.Action<Const.Stats, Const.SacrificeSoulState, int> onSlotClick;
		
	public void Init(CommanderDetailModel model, System.Action<Const.Stats, Const.SacrificeSoulState, int> onClick)
	{
		this._model = model;
		// With a null model there is no initial draw, and OnSlotClick drops every click.
		if (_model != null)
		{
			_model.AddCharacterChangeSubscriber(UpdateUI);
			UpdateUI();
		}
		
		this.onSlotClick = onClick;
		
		hpSlot.Init(OnSlotClick);
		attackSlot.Init(OnSlotClick);
		defenseSlot.Init(OnSlotClick);
		wisdomSlot.Init(OnSlotClick);
	}
	
	public void UpdateUI()
	{
		UpdateUI(_model.CurrentCharacter);
	}

	public void UpdateUI(IGamerCharacterStats character)
	{
		CharacterAwakening characterAwakeningRequirements = character.Awakening;

		bool hasCharacterAwakeningRequirements = characterAwakeningRequirements != null;

		hpSlot.ShowIcon(hasCharacterAwakeningRequirements);
		attackSlot.ShowIcon(hasCharacterAwakeningRequirements);
		defenseSlot.ShowIcon(hasCharacterAwakeningRequirements);
		wisdomSlot.ShowIcon(hasCharacterAwakeningRequirements);

		// cannotAwake is optional and shows when there is no awakening data.
		if (cannotAwake != null)
		{
			cannotAwake.SetActive(!hasCharacterAwakeningRequirements);
		}

		if (hasCharacterAwakeningRequirements)
		{
			UpdateSoulSlot(hpSlot, characterAwakeningRequirements, character.HpUnlockSoul, Const.Stats.Hp);
			UpdateSoulSlot(attackSlot, characterAwakeningRequirements, character.AttackUnlockSoul, Const.Stats.Attack);
			UpdateSoulSlot(defenseSlot, characterAwakeningRequirements, character.DefenseUnlockSoul, Const.Stats.Defense);
			UpdateSoulSlot(wisdomSlot, characterAwakeningRequirements, character.WisdomUnlockSoul, Const.Stats.Wisdom);
		}
	}

	private void UpdateSoulSlot(SacrificeSoulSlot slot, ThriftMasterData.CharacterAwakening requirement, int soulId, Const.Stats stat)
	{
		Gamer gamer = SuperNovaModelManager.Instance.Get<Gamer>();
		// A soul id of 0 or less means no soul is set, so null is passed to the matching check.
		SoulStats sacrificeSoul = soulId <= 0 ? null : new SoulStats(soulId);
		bool hasMatchingSoul = gamer.HasMatchingSacrificeSoul(requirement, stat, sacrificeSoul);

		Const.SacrificeSoulState soulState = GetSacrificeState(hasMatchingSoul, soulId);
		slot.UpdateSlot(requirement, soulId, soulState, stat, hasMatchingSoul);
	}
	
	private void OnSlotClick(Const.Stats stats, Const.SacrificeSoulState state, int soulId)
	{
		if(onSlotClick != null && _model != null && _model.ShowInteractiveComponents)
		{
			onSlotClick(stats, state, soulId);
		}
	}

	/// <summary>
	/// A matching soul wins and gives Available, even when a soul is already set. Otherwise a
	/// positive soulId gives Sacrificed. For example, soulId 0 with no match gives Unavailable.
	/// </summary>
	private Const.SacrificeSoulState GetSacrificeState(bool hasMatchingSoul, int soulId)
	{
		if (hasMatchingSoul)
		{
			return Const.SacrificeSoulState.Available;
		}
		else if (soulId > 0)
		{ 
			return Const.SacrificeSoulState.Sacrificed;
		}
		else
		{
			return Const.SacrificeSoulState.Unavailable;
		}
	}
}
