/*
 * Shows one match outcome between the player's leader and the opponent's; ShowResult marks exactly
 * one side as the winner by giving the opponent the opposite of the player's result.
 */
using UnityEngine;

public class PlatoonSingleMatchResult : MonoBehaviour {

    [SerializeField] private PlatoonSingleMatchResultSquadLeader player;

    [SerializeField] private PlatoonSingleMatchResultSquadLeader opponent;

    public void InitLeaders(int playerCharId, int opponentCharId) {
        player.Init(playerCharId);
        opponent.Init(opponentCharId);
    }

    public void ShowResult(bool playerWin) {
        player.ShowResult(playerWin);
        opponent.ShowResult(!playerWin);
    }



}
