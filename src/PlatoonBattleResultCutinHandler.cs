/*
 * Activates the win panel or the lose panel according to isWin, then passes that panel the winners
 * list and the battle number.
 */
using UnityEngine;
using BridaFen.Common;
using ThriftMasterData;

public class PlatoonBattleResultCutinHandler : CutinHandler<PlatoonBattleResultParam>
{
	[SerializeField]
	PlatoonResult winResult;
	[SerializeField]
	PlatoonResult loseResult;

	protected override bool AutoDestroy
	{
		get { return true; }
	}

	protected override void OnParamSet ()
	{
		var result = cutinParam.isWin ? winResult : loseResult;
		result.gameObject.SetActive (true);
		result.Init (cutinParam.winners, cutinParam.battleNumber);
	}
}
