using UnityEngine;

/// <summary>
/// Droppable squad slot.
/// </summary>
public class DroppableSquadSlot : Droppable {

	/// <summary>
	/// Handles the dropped.
	/// </summary>
	/// <param name="dragModel">Drag model.</param>
	protected override void HandleDropped(IDragDropModel dragModel) {
		CommanderDragDropModel model = dragModel as CommanderDragDropModel;
		
		if (model != null) {
			// The drop is ignored when this object has no commander initializer.
			SquadCommanderInitializer commander = gameObject.GetComponent<SquadCommanderInitializer>();
			if (commander != null)
			{
				commander.UpdateCharacter(model.CharacterStats, true);
				BridaFen.MVP.Singleton<SoundManager>.Instance.PlaySoundEffect(SoundManager.SoundEffect.SetToDeck, 0f);
			}
		}
	}
}
