/*
 * Shows the stats multiplier of each given commander selector when the list arrives, and lets the
 * base timer complete the cut-in.
 */
using System.Collections.Generic;
using UnityEngine;
using BridaFen.MVP;

public class EliteBonusCutinHandler : CutinHandler<List<BattleCommanderSelector>>
{
	protected override bool AutoDestroy
	{
		get
		{
			return true;
		}
	}

	protected override void OnParamSet()
	{
		foreach (BattleCommanderSelector selector in cutinParam)
		{
			selector.ShowStatsMultiplier();
		}
	}
}
