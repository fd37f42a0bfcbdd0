/*
 * Drives one commander slot of a squad screen. Initialize stores the slot index and the squad's
 * callbacks, then Show fills the name label, face, empty marker and one shared
 * CommanderDragDropModel for the drag source and the drop target. UpdateCharacter reruns Show and,
 * when notify is set, passes the slot index and commander on to the squad. Pickup, release and
 * click are forwarded only when a callback was given. CheckRestrictions hands the current
 * commander, which may be null, to the restriction controller.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One commander slot of a squad: shows the commander, carries it as the slot's drag and drop
/// model, and reports a commander dropped on it to its squad.
/// </summary>
public class SquadCommanderInitializer : MonoBehaviour
{
	public Text nameLabel;
	public ItemThumbnail commanderFace;
	public GameObject emptyContainer;
	public GameObject deadContainer;
	public DraggableSquadSlot draggable;
	public Droppable droppable;
	public CommonStatsUIReference statsReference;
	public SquadRestrictionController squadRestrictionController;

	/// <summary>
	/// Null when the slot is empty. Only Show sets it, so it always matches what the slot displays
	/// and what its drag model carries.
	/// </summary>
	public CharacterStats CharacterStats { get; private set; }
	public int SlotIndex { get; private set; }

	Action<int, CharacterStats> onChange;
	Action onPickup;
	Action onRelease;
	Action<CharacterStats> onClick;

	public void Initialize(CharacterStats stats, int slotIndex, DeckBase deck, List<RaceMatchBonus> raceBoosts, EventStatus.Event evt, Action<int, CharacterStats> onChange, Action onPickup, Action onRelease, Action<CharacterStats> onClick)
	{
		SlotIndex = slotIndex;
		this.onChange = onChange;
		this.onPickup = onPickup;
		this.onRelease = onRelease;
		this.onClick = onClick;
		Show(stats);
		if (stats != null && statsReference != null)
		{
			statsReference.SetValues(stats, raceBoosts);
		}
		if (deadContainer != null)
		{
			// The marker is shown only when there is a commander and an event that reports its id
			// as dead. With no event the marker stays hidden.
			deadContainer.SetActive(stats != null && evt != null && evt.IsCharacterDead(stats.Id));
		}
	}

	/// <summary>A commander put on the slot; with notify the squad moves it there in the decks.</summary>
	public void UpdateCharacter(CharacterStats stats, bool notify)
	{
		Show(stats);
		// With notify false, only the display and the drag model change. No callback runs.
		if (notify && onChange != null)
		{
			onChange(SlotIndex, stats);
		}
	}

	public void CheckRestrictions(SquadRestrictionsChecker restrictionsChecker, int squadIndex)
	{
		squadRestrictionController.CheckStageSquadRestrictions(CharacterStats, restrictionsChecker, squadIndex);
	}

	public void OnPickup()
	{
		if (onPickup != null)
		{
			onPickup();
		}
	}

	public void OnRelease()
	{
		if (onRelease != null)
		{
			onRelease();
		}
	}

	public void SelectCharacter()
	{
		if (onClick != null && CharacterStats != null)
		{
			onClick(CharacterStats);
		}
	}

	void Show(CharacterStats stats)
	{
		CharacterStats = stats;
		// The draggable and the droppable get the same model object, so both see the same
		// commander. An empty slot still gets a model, holding null.
		var dragDropModel = new CommanderDragDropModel(stats);
		if (draggable != null)
		{
			draggable.SetModel(dragDropModel);
			// An empty slot can't be dragged, but it stays a drop target, so a commander can still
			// be dropped onto it.
			draggable.enableDrag = stats != null;
		}
		if (droppable != null)
		{
			droppable.SetModel(dragDropModel);
		}
		if (emptyContainer != null)
		{
			emptyContainer.SetActive(stats == null);
		}
		if (nameLabel != null)
		{
			nameLabel.text = stats != null ? stats.Character.Name : string.Empty;
		}
		// With no commander the face is not reloaded, so the face keeps whatever image it had
		// before.
		if (commanderFace != null && stats != null)
		{
			commanderFace.LoadThumbnail(Const.ProductType.Character, stats.Id, Const.CharacterAssetType.Face);
		}
	}
}
