/*
 * Holds the battle start data: both teams' decks, stage events and an optional enemy spawn id.
 * Each team-based getter picks the player or enemy deck by Const.Team, and any other team value
 * yields null or an empty name. GetEnemySpawn resolves the id against master data.
 */
using BridaFen.Common;
using Newtonsoft.Json;
using ThriftMasterData;

public class BattleInitResponse : SyncResponse
{
    [JsonProperty("playerUnit")]
    public BattleDeck player;

    [JsonProperty("enemyUnit")]
    public BattleDeck enemy;

    [JsonProperty("events")]
    public StageEvent[] events;

    [JsonProperty("enemySpawnId")]
    public long enemySpawnId;

    /// <summary>
    /// Returns null rather than throwing when the team maps to no character array or the index
    /// falls outside it.
    /// </summary>
    public BattleCharacter GetCharacter(Const.Team team, int index)
    {
        var characters = this.GetCharactersByTeam(team);
        if (characters != null && index >= 0 && index < characters.Length)
        {
            return characters[index];
        }
        return null;
    }

    public BattleCharacter[] GetCharactersByTeam(Const.Team team)
    {
        switch (team)
        {
            case Const.Team.Player:
                return player.characters;
            case Const.Team.Enemy:
                return enemy.characters;
            default:
                return null;
        }
    }

    public EnemySpawn GetEnemySpawn()
    {
        // An id of zero or below means no spawn and skips the lookup. An id missing from master
        // data logs a warning and also returns null.
        if (enemySpawnId > 0)
        {
            var enemySpawn = SuperNovaModelManager.Instance.Get<MasterData>().EnemySpawn.TryGetValue(enemySpawnId);
            if (enemySpawn != null)
            {
                return enemySpawn;
            }
            else
            {
                Log.Warning("enemySpawnId={0} does not exist!", enemySpawnId);
            }
        }
        return null;
    }

    public BattleCharacter GetLeaderByTeam(Const.Team team)
    {
        if (team == Const.Team.Enemy)
        {
            return enemy.GetLeaderCharacter();
        }
        else if (team == Const.Team.Player)
        {
            return player.GetLeaderCharacter();
        }

        return null;
    }

    public string GetTeamName(Const.Team team)
    {
        if (team == Const.Team.Player)
        {
            return player.team;
        }
        else if (team == Const.Team.Enemy)
        {
            return enemy.team;
        }
        return string.Empty;
    }
}
