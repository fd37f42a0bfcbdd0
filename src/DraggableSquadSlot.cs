using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The draggable face of a squad slot: the commander of the slot it is dropped on comes back to
/// this slot (a swap), and pickup, release and tap go to the SquadCommanderInitializer it belongs to.
/// </summary>
public class DraggableSquadSlot : Draggable
{
	private SquadCommanderInitializer Slot
	{
		get { return GetComponentInParent<SquadCommanderInitializer>(); }
	}

	public override void OnDropped(IDragDropModel dropModel)
	{
		CommanderDragDropModel model = dropModel as CommanderDragDropModel;
		if (model != null && Slot != null)
		{
			Slot.UpdateCharacter(model.CharacterStats, true);
		}
	}

	protected override void OnPickup()
	{
		if (Slot != null)
		{
			Slot.OnPickup();
		}
	}

	protected override void OnRelease(PointerEventData eventData)
	{
		if (Slot != null)
		{
			Slot.OnRelease();
		}
	}

	protected override void TriggerClick()
	{
		if (Slot != null)
		{
			Slot.SelectCharacter();
		}
	}
}
