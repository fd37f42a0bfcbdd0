/*
 * Shows the end-of-battle messages in order: a win or lose panel if requested, then a next-battle
 * panel if requested, each held for autoDestroyDelay seconds, before marking the cut-in complete.
 * AutoDestroy is off because this coroutine sets completion itself.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using BridaFen.MVP;

public class BattleResultCutinHandler : CutinHandler<BattleResultParam>
{
	[SerializeField]
	private GameObject winUI;

	[SerializeField]
	private GameObject loseUI;

	[SerializeField]
	private GameObject nextBattleUI;

	protected override bool AutoDestroy
	{
		get
		{
			return false;
		}
	}

	protected override void OnParamSet()
	{
		StartCoroutine(ProcessResultSequence());
	}

	private IEnumerator ProcessResultSequence()
	{
		if (cutinParam.showResultMsg)
		{
			if (cutinParam.isWin)
			{
				TurnOnWinUI();
			}
			else
			{
				TurnOnLoseUI();
			}
			// autoDestroyDelay is the display time for each message here, so with both flags set
			// the cut-in lasts twice that delay, and with neither it completes at once.
			yield return new WaitForSeconds(autoDestroyDelay);
		}
		if (cutinParam.showNextBattleMsg)
		{
			TurnOnNextBattleUI();
			yield return new WaitForSeconds(autoDestroyDelay);
		}
		CutinCompleted = true;
	}

	void TurnOnWinUI()
	{
		winUI.SetActive(true);
		loseUI.SetActive(false);
		nextBattleUI.SetActive(false);
	}

	void TurnOnLoseUI()
	{
		loseUI.SetActive(true);
		winUI.SetActive(false);
		nextBattleUI.SetActive(false);
	}

	void TurnOnNextBattleUI()
	{
		nextBattleUI.SetActive(true);
		winUI.SetActive(false);
		loseUI.SetActive(false);
	}
}
