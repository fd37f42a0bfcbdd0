/*
 * Shows a skill cut-in on the player or opponent side, chosen by the parameter's team, and leaves
 * finishing it to the base class timer.
 */
using System;
using UnityEngine;

public class BattleSkillCutinHandler : CutinHandler<BattleSkillParam>
{
	[SerializeField]
	private BattleCutinComponent player;

	[SerializeField]
	private BattleCutinComponent opponent;

	protected override bool AutoDestroy
	{
		get
		{
			return true;
		}
	}

	protected override void OnParamSet()
	{
		BattleCutinComponent component = (cutinParam.Team != Const.Team.Player) ? opponent : player;
		// Appends to the completion callback instead of replacing it, so a callback set earlier
		// still runs, and the chosen side's proxy is emptied once completion fires.
		onComplete = (Action)Delegate.Combine(onComplete, new Action(component.ReleasePooledObject));
		component.gameObject.SetActive(true);
		component.Init(cutinParam.CharId, cutinParam.SkillName, cutinParam.ObjectPool);
	}
}
