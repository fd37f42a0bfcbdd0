/*
 * Shows a raid boss being hit by other players. The effect object is reparented under the boss
 * unit's particle node and shown. After delayUntilShowDamage the cutin is marked complete and the
 * damage is applied, while a separate timer destroys the effect.
 */
using System.Collections;
using BridaFen.MVP;
using UnityEngine;

public class RaidBossAttackedByOthersCutinHandler : CutinHandler<RaidBossAttackedByOthersParam>
{
	[SerializeField]
	private GameObject vfxToShow;

	[SerializeField]
	float delayUntilShowDamage = 1f;
	[SerializeField]
	float delayUntilDestroyVfx = 1f;

	protected override bool AutoDestroy
	{
		get { return false; }
	}

	protected override void OnParamSet ()
	{
		// These are started on the manager instance, so they don't stop if this handler's object
		// is disabled or destroyed.
		EventCutinManager.Instance.StartCoroutine (TriggerAnimation ());
		EventCutinManager.Instance.StartCoroutine (WaitAndDestroyVfx ());
	}

	private IEnumerator TriggerAnimation ()
	{
		var vfxParent = cutinParam.RbBattleUnit.particleNode.transform;
		vfxParent.transform.MakeChild (vfxToShow.transform);
		vfxToShow.SetActive (true);

		yield return new WaitForSeconds (delayUntilShowDamage);

		CutinCompleted = true;

		var hpChange = new HpChange (cutinParam.hpChange);
		// The damage amount is the magnitude of the delta, so a negative change still gives a
		// positive value.
		EventCutinManager.Instance.StartCoroutine (cutinParam.RbBattleUnit.TakeDamageSide (hpChange, Mathf.Abs (hpChange.DeltaValue)));
	}

	private IEnumerator WaitAndDestroyVfx ()
	{
		yield return new WaitForSeconds (delayUntilDestroyVfx);
		Destroy (vfxToShow);
	}
}
