using System;
using BridaFen.Common;
using UnityEngine;

/// <summary>
/// The results popup's platoon panel: the squad leaders of both sides in each of the three battles
/// and who won each. Closing it (button or back) runs onComplete once.
/// </summary>
public class PlatoonMatchResultController : MonoBehaviour {
	[SerializeField]
	private PlatoonSingleMatchResult[] matches;

	public Action onComplete;

	/// <summary>
	/// A battle counts as won when its winner is the player's gamer id; battles not played keep no
	/// result.
	/// </summary>
	public void Init(PvpResult result)
	{
		PvpResult.PlatoonMatchResult platoon = result.PlatoonResult;
		if (platoon == null)
		{
			return;
		}
		string gamerId = SuperNovaModelManager.Instance.Get<Gamer>().Id.ToString();
		for (int i = 0; i < matches.Length; i++)
		{
			if (platoon.playerLeaders != null && i < platoon.playerLeaders.Count && i < platoon.opponentLeaders.Count)
			{
				matches[i].InitLeaders(platoon.playerLeaders[i], platoon.opponentLeaders[i]);
			}
			if (platoon.battleWinners != null && i < platoon.battleWinners.Count)
			{
				matches[i].ShowResult(platoon.battleWinners[i] == gamerId);
			}
		}
	}

	public void OnComplete()
	{
		gameObject.SetActive(false);
		Action callback = onComplete;
		onComplete = null;
		if (callback != null)
		{
			callback();
		}
	}
}
