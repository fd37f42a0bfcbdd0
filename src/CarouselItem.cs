using System;
using UnityEngine;

/// <summary>
/// One item of a carousel, showing a data object: how long it stays before the next one, what a
/// tap does, and a hook for when its content has loaded.
/// </summary>
public abstract class CarouselItem<T> : MonoBehaviour
{
	protected T dataObject;

	public abstract float IdleDuration { get; }

	public abstract Action CustomOnClick { get; }

	public T DataObject
	{
		get { return dataObject; }
		set { dataObject = value; }
	}

	public virtual void OnItemLoaded()
	{
	}
}
