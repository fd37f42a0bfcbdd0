/*
 * Generic base for cut-ins that take a typed parameter: SetParam checks the parameter's runtime
 * type, stores it, calls the OnParamSet hook and, when AutoDestroy is true, starts a timer that
 * marks completion. Setting CutinCompleted to true invokes the completion callback, so a callback
 * must be set before completion to be called.
 */
using System;
using System.Collections;
using UnityEngine;

public class CutinHandler<T> : CutinHandlerBase where T: class
{
	[SerializeField]
	protected float autoDestroyDelay = -1;

	protected T cutinParam;
	protected Action onComplete;
	protected bool _cutinCompleted;

	protected override bool AutoDestroy
	{
		get
		{
			return false;
		}
	}

	public override bool CutinCompleted
	{
		get
		{
			return _cutinCompleted;
		}
		protected set
		{
			_cutinCompleted = value;
			// Runs the callback on every assignment of true, so completing twice calls it twice.
			if (_cutinCompleted && onComplete != null)
			{
				onComplete();
			}
		}
	}

	public override void OnNext()
	{
		CutinCompleted = true;
	}

	public override void SetCompleteAction(Action complete)
	{
		onComplete = complete;
	}

	public override void SetParam(object param)
	{
		if (IsParamValid(param))
		{
			cutinParam = param as T;
			OnParamSet();
			if (AutoDestroy)
			{
				StartCoroutine(WaitAndDestroy());
			}
		}
		else
		{
			// A parameter of the wrong type completes the cut-in at once, without calling
			// OnParamSet.
			CutinCompleted = true;
		}
	}

	protected override bool IsParamValid (object param)
	{
		// An exact match or a subclass of T passes; param must not be null, because GetType is
		// called on it.
		return param.GetType() == typeof(T) || param.GetType().IsSubclassOf(typeof(T));
	}

	protected virtual void OnParamSet()
	{

	}

	protected IEnumerator WaitAndDestroy()
	{
		if (autoDestroyDelay > 0)
		{
			yield return new WaitForSeconds(autoDestroyDelay);
			CutinCompleted = true;
		}
		yield return 0;
	}
}
