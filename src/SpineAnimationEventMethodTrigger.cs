/*
 * Invokes configured UnityEvents when a Spine skeleton fires an animation event with a matching
 * name.
 */
using System.Collections.Generic;
using UnityEngine.Events;

using UnityEngine;
using Spine;

public class SpineAnimationEventMethodTrigger : MonoBehaviour
{
	public SkeletonAnimation target;

	public List<ActionTriggerInfo> actions;

	void Start()
	{
		// Subscription happens once, in Start, and is skipped when the list, the target or its
		// state is missing.
		if(actions == null || target == null || target.state == null)
		{
			return;
		}

		target.state.Event += OnEventTrigger;
	}

	private void OnEventTrigger(Spine.AnimationState state, int trackIndex, Spine.Event e)
	{
		foreach (ActionTriggerInfo actionTriggerInfo in actions)
		{
			// Every matching entry fires, so a duplicated name invokes each of its events.
			if(actionTriggerInfo.eventName == e.Data.Name )
			{
				actionTriggerInfo.eventToTrigger.Invoke();
			}
		}
	}

	[System.Serializable]
	public class ActionTriggerInfo
	{
		public string eventName;
		public UnityEvent eventToTrigger;
	}
}
