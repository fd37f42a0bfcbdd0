/*
 * Sets up a PvP cut-in by passing the character id and name to the battle cut-in, showing the win
 * streak, and giving the rank display the league found in master data by league id.
 */
using BridaFen.Common;
using BridaFen.MVP;
using UnityEngine;
using UnityEngine.UI;

public class PvpCutinComponent : MonoBehaviour
{
	[SerializeField]
	BattleCutinComponent battleCutinComponent;
	[SerializeField]
	PvpRankProxy pvpRank;
	[SerializeField]
	GameObject winStreakObject;
	[SerializeField]
	Text winStreakCount;

	public void Init (int characterId, string name, int leagueId, int winStreak)
	{
		battleCutinComponent.Init (characterId, name);
		// A zero or negative streak hides the streak badge.
		if (winStreak > 0)
		{
			winStreakCount.text = winStreak.ToString ();
		}
		else {
			winStreakObject.SetActive (false);
		}

		var league = SuperNovaModelManager.Instance.Get<ThriftMasterData.MasterData> ().PvpLeague [leagueId];
		// A null league entry leaves the rank display's league as it was.
		if (league != null)
		{
			pvpRank.League = league;
		}
	}
}
