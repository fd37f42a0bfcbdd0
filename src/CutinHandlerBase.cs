using System;
using UnityEngine;

/// <summary>
/// What the event cut-in popup drives on a cut-in prefab: it hands the cut-in its parameter and
/// the action to run when it completes, and forwards taps to OnNext.
/// </summary>
public abstract class CutinHandlerBase : MonoBehaviour
{
	protected abstract bool AutoDestroy { get; }

	public abstract bool CutinCompleted { get; protected set; }

	public abstract void OnNext();

	public abstract void SetCompleteAction(Action complete);

	public abstract void SetParam(object param);

	protected abstract bool IsParamValid(object param);
}
