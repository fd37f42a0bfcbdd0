using System.Collections.Generic;
using BridaFen.Common;

/// <summary>
/// The PvP battle's start from the shared match state, and what the opponent-found cut-in shows
/// of both sides (as BattleManager did for the older battle scene).
/// </summary>
public partial class PvPSceneModel
{
    /// <summary>
    /// Builds the init response from the decks: the deck keyed by the local gamer's id is the
    /// player's, any other the enemy's.
    /// </summary>
    public void InitPvpBattle(PubnubBattleState pubnubBattleState)
    {
        string gamerId = SuperNovaModelManager.Instance.Get<Gamer>().Id.ToString();
        var response = new BattleInitResponse();
        foreach (KeyValuePair<string, BattleDeck> kvp in pubnubBattleState.state.decks)
        {
            if (kvp.Key == gamerId)
            {
                response.player = kvp.Value;
            }
            else
            {
                response.enemy = kvp.Value;
            }
        }
        InitNormalBattle(response);
    }

    public string GetOpponentNickname()
    {
        return battleInitResponse != null && battleInitResponse.enemy != null ? battleInitResponse.enemy.nickname : null;
    }

    /// <summary>
    /// The league of the side's deck (the league the match was made in); 1 when no battle is initialized.
    /// </summary>
    public int GetPvpLeagueId(Const.Team team, Const.PvpRankType rankType)
    {
        if (battleInitResponse == null)
        {
            return 1;
        }
        BattleDeck deck = team == Const.Team.Player ? battleInitResponse.player : battleInitResponse.enemy;
        return deck != null ? deck.league : 1;
    }

    /// <summary>
    /// The player's current win streak; the match state carries none for the opponent, so 0.
    /// </summary>
    public int GetPvpWinStreak(Const.Team team)
    {
        if (team != Const.Team.Player)
        {
            return 0;
        }
        GamerPvp pvp = SuperNovaModelManager.Instance.Get<Gamer>().Pvp;
        return pvp != null ? pvp.ConsecutiveBattlesWon : 0;
    }
}
