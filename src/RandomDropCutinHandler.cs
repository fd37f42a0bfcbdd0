/*
 * Lets the drop cutin finish only after animatationDuration seconds. Taps before then are ignored,
 * and the first tap afterwards sets CutinCompleted.
 */
using UnityEngine;
using System.Collections;
using BridaFen.MVP;

public class RandomDropCutinHandler : CutinHandler<GachaResponse.GachaResult[]>
{
	[SerializeField]
	float animatationDuration;

	bool isAnimating = true;

	protected override bool AutoDestroy
	{
		get { return true; }
	}

	protected override void OnParamSet ()
	{
		StartCoroutine ("WaitForAnimation");
	}

	private IEnumerator WaitForAnimation ()
	{
		yield return new WaitForSeconds (animatationDuration);
		isAnimating = false;
	}

	public override void OnNext ()
	{
		// Using |= keeps completion true once it has been set.
		CutinCompleted |= !isAnimating;
	}
}
