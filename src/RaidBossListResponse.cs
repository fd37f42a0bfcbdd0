/*
 * Reading a raidBossList stores a new RaidBossSync wrapping that dictionary in the model manager.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using BridaFen.Common;
using BridaFen.Supernova.Client;

public class RaidBossListResponse : SyncResponse
{
    [JsonProperty(PropertyName = "raidBossList")]
    public Dictionary<string, RaidBossInstance> RaidBossListInfo
    {
        set
        {
            // A null list leaves the stored sync untouched; with no getter, the data is reachable
            // only through RaidBossSync.
            if (value != null)
            {
                var sync = new RaidBossSync();
                sync.RaidBossList = value;
                SuperNovaModelManager.Instance.Set<RaidBossSync>(sync);
            }
        }
    }
}
