/*
 * Drop target that removes a commander from the squad. It accepts drags only from
 * DraggableSquadSlot objects. A commander dropped here goes to onRemove subscribers.
 */
using System;
using UnityEngine;
using BridaFen.MVP;

/// <summary>
/// Drop area that removes a commander from the squad.
/// </summary>
public class RemoveDropArea : Droppable
{
	public event Action<CharacterStats> onRemove;

	protected override void HandleDropped(IDragDropModel dragModel)
	{
		CommanderDragDropModel model = dragModel as CommanderDragDropModel;

		// Nothing happens, not even the sound, unless a subscriber exists and the dropped model is
		// a commander.
		if (onRemove != null && model != null)
		{
			onRemove(model.CharacterStats);
			Singleton<SoundManager>.Instance.PlaySoundEffect(SoundManager.SoundEffect.Back, 0f);
		}
	}

	protected override Draggable AcceptDragSrouce(GameObject dragObj)
	{
		if (dragObj != null)
		{
			// GetComponent returns null when the object has no DraggableSquadSlot, which rejects
			// the drag.
			DraggableSquadSlot slot = dragObj.GetComponent<DraggableSquadSlot>();
			return slot;
		}
		return null;
	}

	void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus)
		{
			// Hides the area when the app pauses, so it is not left showing mid-drag on resume.
			gameObject.SetActive(false);
		}
	}
}
