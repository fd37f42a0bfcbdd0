/*
 * Holds the client-side state of one battle: an init response that describes both teams, and an
 * action response that carries the latest turn's results. A normal battle takes the server's init
 * response as it is. A PvP battle builds one from the shared deck state, placing each deck by
 * whether its key matches the local gamer id. Most queries return null, empty or default values
 * until an Init call has run, and Reset clears both responses. After SetBattleActionResponse
 * stores a turn, UpdateSkillCoolDown and UpdataBuffs push each unit's update into the matching
 * character, found by team name and id.
 */
using Core;
using BridaFen.Supernova.Client;
using System;
using System.Collections.Generic;
using UnityEngine;


public class BattleManager {
    public enum BattleMode {Normal, Pvp}
    public BattleMode battleMode;
    /// <summary>
    /// False when no battle is initialized or the init response has no enemy spawn record;
    /// otherwise the spawn record's boss flag decides.
    /// </summary>
    public bool IsBossBattle
    {
        get
        {
            if (battleInitResponse != null)
            {
                ThriftMasterData.EnemySpawn enemySpawn = battleInitResponse.GetEnemySpawn();
                if (enemySpawn != null)
                {
                    return enemySpawn.BossFlg;
                }
            }

            return false;
        }
    }

    public enum BattleProgress{
        Ongoing,
        PlayerWin,
        OpponentWin
    }

    /// <summary>
    /// Team names as the init response reports them. GetBattleProgress and GetUnitUpdate compare
    /// them with names in the action response, so an Init call must set them first.
    /// </summary>
    public string playerTeamName,opponentTeamName;

    private BattleInitResponse battleInitResponse;

    public BattleActionResponse battleActionResponse;

    public string backgroundId;

    public int MAX_CHARACTER_SIZE = 5;

    private LinkedList<StageEvent> eventQueue = new LinkedList<StageEvent>();

    /// <summary>
    /// The action response is left as it is here; it is Reset that clears a previous battle's turn
    /// result.
    /// </summary>
    public void InitNormalBattle(BattleInitResponse response)
    {
        battleMode = BattleMode.Normal;
        battleInitResponse = response;
        playerTeamName = battleInitResponse.GetTeamName(Const.Team.Player);
        opponentTeamName = battleInitResponse.GetTeamName(Const.Team.Enemy);
    }

    /// <summary>
    /// Each deck is keyed by a gamer id string. The key equal to the local gamer's id becomes the
    /// player side and any other key the enemy side. For example, with decks {"42": A, "77": B} and
    /// local id 42, player is A and enemy is B.
    /// </summary>
    public void InitPvpBattle(PubnubBattleState pubnubBattleState)
    {
        var gamer = ModelManager.Instance.Get<Gamer>();
        long gamerId = gamer.Id;

        battleMode = BattleMode.Pvp;

        // A new init response is built locally, and only its player and enemy decks are assigned
        // here.
        battleInitResponse = new BattleInitResponse();

        foreach (KeyValuePair<string, BattleDeck> kvp in pubnubBattleState.state.decks)
        {
            if (kvp.Key == gamerId.ToString())
            {
                battleInitResponse.player = kvp.Value;
            }
            else
            {
                battleInitResponse.enemy = kvp.Value;
            }
        }

        playerTeamName = battleInitResponse.GetTeamName(Const.Team.Player);
        opponentTeamName = battleInitResponse.GetTeamName(Const.Team.Enemy);
    }

    /// <summary>
    /// Reads the enemy deck's nickname, or null when no battle is initialized.
    /// </summary>
    public string GetOpponentNickname()
    {
        if(battleInitResponse != null)
        {
            return battleInitResponse.enemy.nickname;
        }

        return null;
    }

    /// <summary>
    /// Returns league 1 when no battle is initialized, otherwise the enemy deck's league.
    /// </summary>
    public int GetOpponentPvpLeague()
    {
        if(battleInitResponse != null)
        {
            return battleInitResponse.enemy.league;
        }

        return 1;
    }

    /// <summary>
    /// Returns null, not an empty list, when there is no init response or it has no events, so
    /// callers must check for null.
    /// </summary>
    public LinkedList<StageEvent> GetInitBattleStageEvents()
    {
        if (battleInitResponse == null || battleInitResponse.events == null)
        {
            return null;
        }
        return QueueEvents(battleInitResponse.events);
    }

    /// <summary>
    /// Same contract as GetInitBattleStageEvents, applied to the events of the latest action
    /// response.
    /// </summary>
    public LinkedList<StageEvent> GetBattleActionStageEvents()
    {
        if (battleActionResponse == null || battleActionResponse.events == null)
        {
            return null;
        }

        return QueueEvents(battleActionResponse.events);
    }


    /// <summary>
    /// Copies the array into a new linked list in the same order, so callers can consume or change
    /// the list without touching the response.
    /// </summary>
    LinkedList<StageEvent> QueueEvents(StageEvent[] stageEvents)
    {
        var ret = new LinkedList<StageEvent>();

        if (stageEvents != null)
        {
            for (int i = 0; i < stageEvents.Length; i++)
            {
                ret.AddLast(stageEvents[i]);
            }
        }
        return ret;
    }



    /// <summary>
    /// battleMode and the team names are not cleared here; the next Init call sets them.
    /// </summary>
    public void Reset()
    {
        battleInitResponse = null;
        battleActionResponse = null;
        eventQueue.Clear();

    }

    /// <summary>
    /// True once either Init method has run, until Reset.
    /// </summary>
    public bool BattleInitialized()
    {
        return (battleInitResponse != null);

    }

    public void SetBattleActionResponse(BattleActionResponse response)
    {
        battleActionResponse = response;
    }
    
    #region util

    
    public BattleCharacter GetLeaderCharacter(Const.Team team)
    {
        if (battleInitResponse == null)
        {
            return null;
        }

        return battleInitResponse.GetLeaderByTeam(team);
    }

    /// <summary>
    /// Before init this returns an empty array, so GetNumberOfAliveCharacters, the update loops and
    /// GetAllBattleCharacters can iterate without null checks.
    /// </summary>
    public BattleCharacter[] GetBattleCharacters(Const.Team team)
    {
        if (battleInitResponse == null)
        {
            return new BattleCharacter[0]; 
        }

        return battleInitResponse.GetCharactersByTeam(team);
    }

    public BattleCharacter GetBattleCharacterAt(Const.Team team, int index)
    {

        if (battleInitResponse == null)
        {
            return null;
        }

        return battleInitResponse.GetCharacter(team, index);
    }

    /// <summary>
    /// Stays Ongoing until an action response reports the battle ended. The end result is then
    /// compared with playerTeamName, and any other value counts as an opponent win.
    /// </summary>
    public BattleProgress GetBattleProgress()
    {

        if (battleActionResponse == null)
        {
            return BattleProgress.Ongoing;
        }

        if (battleActionResponse.IsBattleEnd())
        {
            if (battleActionResponse.EndResult() == playerTeamName)
            {
                return BattleProgress.PlayerWin;
            }
            else
            {
                return BattleProgress.OpponentWin;
            }

        }
        return BattleProgress.Ongoing;
    }

    /// <summary>
    /// Counts entries that are non-null and not dead; returns 0 before init because the character
    /// array is then empty.
    /// </summary>
    public int GetNumberOfAliveCharacters(Const.Team team)
    {
        BattleCharacter[] battleCharacters = GetBattleCharacters(team);
        int aliveCount = 0;
        foreach(var battleCharacter in battleCharacters)
        {
            if(battleCharacter != null && !battleCharacter.IsDead)
            {
                aliveCount++;
            }

        }
        return aliveCount;
    }

    /// <summary>
    /// Maps the client's team to the server's team name (player to playerTeamName, enemy to
    /// opponentTeamName), then returns the first update with a matching id. Returns null with no
    /// action response, no updates for that team, or no match.
    /// </summary>
    public BattleCharacterUpdate GetUnitUpdate(Const.Team team, int id)
    {

        if (battleActionResponse != null)
        {
            string clientSideTeamName = playerTeamName;
            if (team == Const.Team.Enemy)
            {
                clientSideTeamName = opponentTeamName;
            }
 
            BattleCharacterUpdate[] updatedUnits = battleActionResponse.GetUpdatedUnits(clientSideTeamName);

            if (updatedUnits != null)
            {
                foreach (var update in updatedUnits)
                {
                    if (update.id == id)
                    {
                        return update;
                    }
                }
            }

            return null;

        }
        else
        {
            return null;
        }

    }

    /// <summary>
    /// Each character gets its own unit update, which is null when the turn has no entry for it.
    /// Before init both arrays are empty and nothing happens.
    /// </summary>
    public void UpdateSkillCoolDown()
    {

        BattleCharacter[] playerCharacters = GetBattleCharacters(Const.Team.Player);
        BattleCharacter[] opponentCharacters = GetBattleCharacters(Const.Team.Enemy);


        for (int i = 0; i < playerCharacters.Length; i++)
        {
            playerCharacters[i].UpdateCoolDown(GetUnitUpdate(Const.Team.Player, playerCharacters[i].id));

        }

        for (int i = 0; i < opponentCharacters.Length; i++)
        {

            opponentCharacters[i].UpdateCoolDown(GetUnitUpdate(Const.Team.Enemy, opponentCharacters[i].id));

        }
    }

    /// <summary>
    /// Same walk as UpdateSkillCoolDown, but each unit update is applied to the character's buffs.
    /// </summary>
    public void UpdataBuffs()
    {

        BattleCharacter[] playerCharacters = GetBattleCharacters(Const.Team.Player);
        BattleCharacter[] opponentCharacters = GetBattleCharacters(Const.Team.Enemy);


        for (int i = 0; i < playerCharacters.Length; i++)
        {
            playerCharacters[i].UpdateBattleBuffs(GetUnitUpdate(Const.Team.Player, playerCharacters[i].id));

        }

        for (int i = 0; i < opponentCharacters.Length; i++)
        {

            opponentCharacters[i].UpdateBattleBuffs(GetUnitUpdate(Const.Team.Enemy, opponentCharacters[i].id));

        }
    }

    public enum CaptureState
    {
        None,
        Success,
        Fail
    }

    /// <summary>
    /// Matches on both the instance id and the character id, and only the first matching entry
    /// counts. The result is Success if that entry is captured, Fail if it is not, and None when no
    /// entry matches.
    /// </summary>
    public CaptureState CheckCapture(BattleCharacter character)
    {
        var capturedList = battleActionResponse.captured;

        if (capturedList != null && capturedList.Length > 0)
        {
            foreach (BattleCapture bc in capturedList)
            {
                if (character.id == bc.Id && character.characterId == bc.CharId)
                {
                    if (bc.Captured)
                    {
                        return CaptureState.Success;
                    }

                    return CaptureState.Fail;
                }
            }
        }

        return CaptureState.None;
    }

    public bool HasMoreBattle()
    {
        bool flag = false;

        if (battleActionResponse != null)
        {
            flag = battleActionResponse.HasMoreBattle();
        }

        return flag;
    }

    public BattlePostBattleEffect[] GetPostBattleEffects()
    {
        if (battleActionResponse == null)
            return new BattlePostBattleEffect[0];

        return battleActionResponse.GetPostBattleEffects();
    }

    /// <summary>
    /// Asks the init response directly instead of using the cached name fields; returns
    /// string.Empty before init.
    /// </summary>
    public string GetTeamName(Const.Team team)
    {
        if (battleInitResponse != null)
        {
            return battleInitResponse.GetTeamName(team);
        }

        return string.Empty;
    }

    /// <summary>
    /// Merges player and enemy characters into a single array. Useful when iterating through all characters
    /// regardless of teams
    /// </summary>
    public BattleCharacter[] GetAllBattleCharacters()
    {
        // Player characters come first, then enemies from index playerChars.Length. With 3 player
        // and 2 enemy characters, indices 0 to 2 are players and 3 to 4 are enemies.
        BattleCharacter[] playerChars = GetBattleCharacters(Const.Team.Player);
        BattleCharacter[] enemyCahrs = GetBattleCharacters(Const.Team.Enemy);
        BattleCharacter[] allCharacters = new BattleCharacter[playerChars.Length + enemyCahrs.Length];
        playerChars.CopyTo(allCharacters, 0);
        enemyCahrs.CopyTo(allCharacters, playerChars.Length);
        return allCharacters;
    }
    #endregion
}
