/*
 * Holds both sides' data for the PvP opponent-found cutin: character ids, leagues, names, win
 * streaks and the live-player flag. The constructor copies each argument into its field, in a
 * different order from the declaration order.
 */
using UnityEngine;
public class PvpOpponentFoundParam
{
	public int PlayerCharId;
	public int OpponentCharId;
	public int PlayerLeague;
	public int OpponentLeague;
	public string PlayerName;
	public string OpponentName;
	public int PlayerWinStreak;
	public int OpponentWinStreak;
	public bool IsLivePlayer;

	public PvpOpponentFoundParam(int playerCharId, int opponentCharId, 
								int playerLeauge, int opponentLeague,
								string playerName, string opponentName,
								int playerWinStreak, int opponentWinStreak,
								bool isLivePlayer)
	{
		PlayerCharId = playerCharId;
		OpponentCharId = opponentCharId;
		
		PlayerLeague = playerLeauge;
		OpponentLeague = opponentLeague;

		PlayerName = playerName;
		OpponentName = opponentName;
		
		IsLivePlayer = isLivePlayer;
		
		PlayerWinStreak = playerWinStreak;
		OpponentWinStreak = opponentWinStreak;
	}
}
