/*
 * Builds the list of enemy squads shown by the popup, either from enemy spawn rows or from
 * searched player decks. Spawn rows are grouped into buckets. A bucket with several rows becomes
 * one random squad from the row returned by GenerateRandomEnemySpawnFromBucket, and a single row
 * becomes a squad with stats at the given level. Spawn squads are sorted, while deck squads keep
 * the dictionary's enumeration order.
 */
using BridaFen.MVP;
using System.Collections.Generic;
using ThriftMasterData;
using UnityEngine;

public class EnemySquadListPopupModel : PopupModel
{
    public EnemySquadListPopupModel(int enemyLevel, IEnumerable<ThriftMasterData.EnemySpawn> enemySpawn)
    {
        scene = SceneName.EnemySquadListPopupScene;
        EnemySquads = BuildSquadsFromEnemySpawn(enemyLevel, enemySpawn);
    }

    public EnemySquadListPopupModel(Dictionary<string, UgsSearchResponse.UgsSearchDeckResponse> decks)
    {
        scene = SceneName.EnemySquadListPopupScene;
        EnemySquads = BuildSquadsFromUgsDecks(decks);
    }

    public IEnumerable<EnemySquad> EnemySquads{ get; private set; }

    List<EnemySquad> BuildSquadsFromEnemySpawn(int enemyLevel, IEnumerable<EnemySpawn> enemySpawns)
    {
        var squads = new List<EnemySquad>();
        Dictionary<long, List<EnemySpawn>> buckets = EnemySpawn.GetEnemySpawnBuckets(enemySpawns);
        foreach (List<EnemySpawn> bucket in buckets.Values) {
            // A bucket with one row uses bucket[0] directly. Buckets are assumed never empty.
            if (bucket.Count > 1) {
                squads.Add(BuildRandomSquadFromEnemySpawn(EnemySpawn.GenerateRandomEnemySpawnFromBucket(bucket)));
            } else {
                squads.Add(BuildSquadFromEnemySpawn(enemyLevel, bucket[0]));
            }
        }

        squads.Sort((a, b) => {
            // Comparing b to a sorts in descending order: bosses first, then by total HP, highest
            // first. For example, (non-boss 300), (boss 100), (non-boss 500) sort to boss 100,
            // 500, 300.
            int cmp = b.isBoss.CompareTo(a.isBoss);
            return cmp != 0 ? cmp : b.totalHp.CompareTo(a.totalHp);
        });

        return squads;
    }

    EnemySquad BuildRandomSquadFromEnemySpawn(EnemySpawn spawn)
    {
        var enemyList = new List<EnemyStats>();
        enemyList.Add(new EnemyStats(spawn.EnId1, spawn.LeaderId == 1));
        enemyList.Add(new EnemyStats(spawn.EnId2, spawn.LeaderId == 2));
        enemyList.Add(new EnemyStats(spawn.EnId3, spawn.LeaderId == 3));
        // Only the leader is moved to the front. List.Sort is not stable, so the order of the
        // other two may change.
        enemyList.Sort((a, b) => {
            return b.IsLeader.CompareTo(a.IsLeader);

        });
        // Random squads are built without a level, class or HP total, through EnemySquad's other
        // constructor.
        return new EnemySquad(enemyList, true);
    }

    EnemySquad BuildSquadFromEnemySpawn(int enemyLevel, EnemySpawn spawn)
    {
        var enemyList = new List<EnemyStats>();

        enemyList.Add(new EnemyStats(enemyLevel, spawn.EnId1, spawn.EnClass1, spawn.LeaderId == 1));
        enemyList.Add(new EnemyStats(enemyLevel, spawn.EnId2, spawn.EnClass2, spawn.LeaderId == 2));
        enemyList.Add(new EnemyStats(enemyLevel, spawn.EnId3, spawn.EnClass3, spawn.LeaderId == 3));
        enemyList.Sort((a, b) => {
            return b.IsLeader.CompareTo(a.IsLeader);

        });
        // Each spawn always yields exactly three entries, so the total HP is the sum of the three
        // slots.
        int totalhp = enemyList[0].Hp + enemyList[1].Hp + enemyList[2].Hp;
        return new EnemySquad(totalhp, spawn.BossFlg, enemyList);
    }

    List<EnemySquad> BuildSquadsFromUgsDecks(Dictionary<string, UgsSearchResponse.UgsSearchDeckResponse> decks)
    {
        var squads = new List<EnemySquad>();
        foreach (UgsSearchResponse.UgsSearchDeckResponse deck in decks.Values) {
            var totalHp = 0;
            var enemyList = new List<CharacterProfileStats>();
            foreach (UgsSearchResponse.UgsSearchCharacterResponse ch in deck.Characters) {
                if (ch != null) {
                    // The deck reports experience, not level, so the level is derived from Xp.
                    var enemyLevel = CharacterLevel.GetLevelFromXp(ch.Xp);
                    totalHp += ch.Hp;
                    var stats = new CharacterProfileStats(ch.CharacterId, enemyLevel, -1);
                    enemyList.Add(stats);
                } else {
                    // A null character is kept as a null entry, so slot positions still line up
                    // with the deck.
                    enemyList.Add(null);
                }
            }
            squads.Add(new EnemySquad(totalHp, false, enemyList));
        }

        return squads;
    }
}
