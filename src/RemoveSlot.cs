/*
 * A button handler that runs the callback set through SetOnRemove, if one is set.
 */
using UnityEngine;
using System;

public class RemoveSlot : MonoBehaviour {
	private Action OnRemove;
	
	public RemoveSlot()
	{
	}
	
	public void SetOnRemove(Action onRemove)
	{
		OnRemove = onRemove;
	}

	public void OnButtonClick()
	{
		if(OnRemove != null)
			OnRemove();
	}
}
