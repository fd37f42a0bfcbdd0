/*
 * Counts raid bosses whose Hp is zero or below and treats them as claimable; returns 0 when the
 * list is null or empty.
 */
using UnityEngine;

public class RaidBossSync
{
    public System.Collections.Generic.Dictionary<string,RaidBossInstance> RaidBossList{ get; set; }

    public int GetClaimableRaidCount()
    {
        int count = 0;
        if (RaidBossList == null || RaidBossList.Count == 0)
        {
            return count;
        }
        foreach (var raidBossInstance in RaidBossList.Values)
        {
            if (raidBossInstance.Hp <= 0)
            {
                count++;
            }
        }
        return count;
    }
}
