/*
 * Fills a platoon result panel. The round number goes into the localized round text. Each slot
 * that has a matching winners entry shows a win when that id equals the current gamer's id.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using BridaFen.Common;
using ThriftMasterData;
using System.Collections.Generic;

public class PlatoonResult : MonoBehaviour
{
	[SerializeField]
	PlatoonRoundResult[] results;
	[SerializeField]
	Text battleRound;

	public void Init (List<string> winners, int round)
	{
		battleRound.text = string.Format (BBLocalization.Get ("ui_platoon_battle_round_count"), round);
		for (int i = 0; i < results.Length; i++)
		{
			Gamer gamer = SuperNovaModelManager.Instance.Get<Gamer>();
			// Slots beyond winners.Count are left as they were.
			if (i < winners.Count)
			{
				bool isWin = (winners [i] == gamer.Id.ToString());
				results [i].Init (isWin);
			}
		}
	}
}
