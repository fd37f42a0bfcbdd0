using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One squad on screen: a slot per commander of the deck at DeckIndex. A commander put on a slot
/// takes that place in the decks (the one it displaces goes where it came from); taps, pickups and
/// releases go to the handlers the scene gives.
/// </summary>
public class SquadInitializer : MonoBehaviour
{
	public SquadCommanderInitializer[] commanderInitializers;
	public Text squadNumber;
	public Text totalHpLabel;
	public Text leaderSkillLabel;
	public SquadRestrictionController restrictionController;

	public IGamerDeck Decks { get; protected set; }
	public int DeckIndex { get; protected set; }
	public Const.DeckType DeckType { get; protected set; }

	/// <summary>Called with the deck index after the squad is redrawn.</summary>
	public Action<int> onRefreshDeck;
	/// <summary>Set by a SquadController that shows several squads of one set of decks.</summary>
	public Action onDecksChanged;
	public event Action<CharacterStats> OnSelectCharacter;

	protected List<RaceMatchBonus> raceBoosts;
	Action onPickup;
	Action onRelease;

	public void Init(IGamerDeck decks, int deckIndex, Const.DeckType deckType, List<RaceMatchBonus> raceBoosts, SquadRestrictionsChecker restrictionsChecker, Action onPickup, Action onRelease, Action<CharacterStats> onSelectCharacter)
	{
		Decks = decks;
		DeckIndex = deckIndex;
		DeckType = deckType;
		this.raceBoosts = raceBoosts;
		this.onPickup = onPickup;
		this.onRelease = onRelease;
		OnSelectCharacter = onSelectCharacter;

		if (squadNumber != null)
		{
			squadNumber.text = (deckIndex + 1).ToString();
		}
		Refresh();
		CheckSquadRestrictions(restrictionsChecker, deckIndex);
	}

	/// <summary>Redraws every slot from the decks.</summary>
	public void Refresh()
	{
		for (int i = 0; i < commanderInitializers.Length; i++)
		{
			RefreshCommanderAt(i);
		}
		UpdateLeaderSkillAndHP();
		if (onRefreshDeck != null)
		{
			onRefreshDeck(DeckIndex);
		}
	}

	public void RefreshCommanderAt(int index)
	{
		if (index < 0 || index >= commanderInitializers.Length)
		{
			return;
		}
		DeckBase deck = Decks.ValidatePosition(DeckIndex, index) ? Decks.GetDeck(DeckIndex) : null;
		CharacterStats stats = deck != null ? deck.GetCharacterStatsAt(index) : null;
		commanderInitializers[index].Initialize(stats, index, deck, raceBoosts, Decks.GetEvent(), OnSlotChanged, onPickup, onRelease, OnCommanderClicked);
	}

	public void CheckSquadRestrictions(SquadRestrictionsChecker restrictionsChecker, int deckIndex)
	{
		restrictionController.CheckStageSquadRestrictions(restrictionsChecker, deckIndex);
		foreach (var commander in commanderInitializers)
		{
			commander.CheckRestrictions(restrictionsChecker, deckIndex);
		}
	}

	/// <summary>
	/// A commander set on a slot: it leaves the place it had in the decks, and the commander that
	/// was on the slot moves there (or out of the squads when it came from the roster). Setting the
	/// commander the slot already holds changes nothing.
	/// </summary>
	void OnSlotChanged(int slotIndex, CharacterStats stats)
	{
		if (!Decks.ValidatePosition(DeckIndex, slotIndex))
		{
			return;
		}
		int current = Decks.GetCharacterAtPos(DeckIndex, slotIndex);
		if ((stats == null && current <= 0) || (stats != null && stats.Id == current))
		{
			return;
		}
		CharacterStats displaced = Decks.GetDeck(DeckIndex).GetCharacterStatsAt(slotIndex);
		DeckPosition from = stats != null ? Decks.GetCharacterDeckPosition(stats.Id) : DeckPosition.CreateDefault();
		Decks.ReplaceCharacterAt(new DeckPosition { deckIndex = DeckIndex, slotIndex = slotIndex }, stats);
		if (from.deckIndex > -1 && from.slotIndex > -1)
		{
			Decks.ReplaceCharacterAt(from, displaced);
		}

		if (onDecksChanged != null)
		{
			onDecksChanged();
		}
		else
		{
			Refresh();
		}
	}

	protected void OnCommanderClicked(CharacterStats stats)
	{
		if (OnSelectCharacter != null && stats != null)
		{
			OnSelectCharacter(stats);
		}
	}

	/// <summary>Total HP of the squad and the leader's (first slot's) skill.</summary>
	protected void UpdateLeaderSkillAndHP()
	{
		DeckBase deck = Decks != null && Decks.ValidatePosition(DeckIndex, 0) ? Decks.GetDeck(DeckIndex) : null;
		if (totalHpLabel != null)
		{
			totalHpLabel.text = deck != null ? deck.GetTotalHP().ToString() : "0";
		}
		if (leaderSkillLabel != null)
		{
			CharacterStats leader = commanderInitializers.Length > 0 ? commanderInitializers[0].CharacterStats : null;
			ThriftMasterData.LeaderSkill skill = leader != null && leader.Character.LeaderSkillId != 0 ? ThriftMasterData.LeaderSkill.GetLeaderSkill(leader.Character.LeaderSkillId) : null;
			leaderSkillLabel.text = skill != null ? skill.Name : string.Empty;
		}
	}
}
