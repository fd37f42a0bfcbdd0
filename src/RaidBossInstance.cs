/*
 * Client view of one raid boss fight: the server's fields plus state derived from the boss master
 * row and the local gamer and guild models. raidDM is looked up lazily by DefId and feeds
 * ExpireAt, Status and the social reward check. Attackers is keyed by gamer id and read by the
 * MVP, scout, finisher and damage queries. GetEarnedRewardTypes combines those queries with MVP
 * and guild flags supplied by the caller.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using BridaFen.Common;
using BridaFen.Supernova.Client;
using ThriftMasterData;

public class RaidBossInstance
{
    public RaidBossInstance()
    {
    }

    [JsonProperty(PropertyName = "id")]
    public string Id { get; set; }

    [JsonProperty(PropertyName = "defId")]
    public int DefId { get; set; }

    [JsonProperty(PropertyName = "createdAt")]
    public int CreatedAt { get; set; }

    [JsonProperty(PropertyName = "scoutId")]
    public long ScoutId { get; set; }

    /// <summary>
    /// Keys are gamer ids, matching RaidBossAttacker.Id; several methods look up the current
    /// gamer's Id here.
    /// </summary>
    [JsonProperty(PropertyName = "attackers")]
    public Dictionary<long, RaidBossAttacker> Attackers { get; set; }

    [JsonProperty(PropertyName = "finisherId")]
    public long FinisherId { get; set; }

    [JsonProperty(PropertyName = "mvpId")]
    public long MvpId { get; set; }

    [JsonProperty(PropertyName = "juniorMvpId")]
    public long JuniorMvpId { get; set; }

    [JsonProperty(PropertyName = "canBeShared")]
    public bool CanBeShared { get; set; }

    [JsonProperty(PropertyName = "sharedWithGuildId")]
    public long SharedWithGuildId { get; set; }

    [JsonProperty(PropertyName = "hp")]
    public int Hp { get; set; }

    private RaidBoss _raidDM;
    public RaidBoss raidDM
    {
        get
        {
            // Cached after the first successful lookup; a DefId with no row is looked up again and
            // logged on every access, and null is returned.
            if(_raidDM == null)
            {
                _raidDM = SuperNovaModelManager.Instance.Get<ThriftMasterData.MasterData>().RaidBoss.TryGetValue(DefId);
            }

            if (_raidDM == null) { Log.Error("RaidBossInstance.RaidDM id not found: {0}", DefId); }
            return _raidDM;
        }
    }

    public int ExpireAt
    {
        get
        {
            // Creation time in seconds plus the limit in minutes times 60, e.g. CreatedAt 1000
            // with a 30 minute limit gives 2800.
            return CreatedAt + raidDM.TimeLimitInMin * 60; //sec
        }
    }

    public RaidBossStatus Status
    {
        get
        {
            // Defeat is checked first, so a boss at 0 HP stays DEFEATED even after its time runs
            // out.
            if (Hp <= 0) return RaidBossStatus.DEFEATED;
            if (ExpireAt <= ServerTime.CurrentServerUnixTime) return RaidBossStatus.EXPIRED;
            return RaidBossStatus.ALIVE;
        }
    }
    #region MVP
    private long[] CalculateMVPs()
    {
        int maxDmg = -1;
        long lastUpdate = -1;
        var temp = new long[2];
        foreach (var attacker in Attackers.Values)
        {
            // Higher damage wins and equal damage goes to the earlier UpdatedAt; starting from -1
            // lets a 0-damage attacker qualify. E.g. A 500 at 20, B 500 at 10, C 300 gives B as
            // MVP.
            if (attacker.Damage > maxDmg || (attacker.Damage == maxDmg && attacker.UpdatedAt < lastUpdate))
            {
                maxDmg = attacker.Damage;
                lastUpdate = attacker.UpdatedAt;
                temp[0] = attacker.Id;
            }
        }
        maxDmg = -1;
        lastUpdate = -1;
        // Repeats the ranking while skipping the MVP, so in the example A becomes junior MVP; with
        // a single attacker, slot 1 stays 0.
        foreach (var attacker in Attackers.Values)
        {
            if (attacker.Damage > maxDmg || (attacker.Damage == maxDmg && attacker.UpdatedAt < lastUpdate))
            {
                if (attacker.Id != temp[0])
                {
                    maxDmg = attacker.Damage;
                    lastUpdate = attacker.UpdatedAt;
                    temp[1] = attacker.Id;
                }
            }
        }
        return temp;
    }

    public RaidBossAttacker[] GetMVPs()
    {
        long mvpId = 0;
        long jmvpId = 0;
        // Server ids are used when MvpId is set; otherwise both ids are computed locally.
        // Inconsistent pairs are only logged.
        if (MvpId == 0)
        {
            if (JuniorMvpId > 0)
            {
                Log.Error("Inconsistent MVP Ids for Raidboss instance {0}: MVP is 0 but junior MVP is {1}", Id, JuniorMvpId);
            }

            var temp = CalculateMVPs();
            mvpId = temp[0];
            jmvpId = temp[1];
        }
        else
        {
            if (JuniorMvpId == 0 && Attackers.Count > 1)
            {
                Log.Error("Inconsistent MVP Ids for Raidboss instance {0}: MVP is {1} but junior MVP is 0", Id, MvpId);
            }
            mvpId = MvpId;
            jmvpId = JuniorMvpId;
        }

        // Slot 0 holds the MVP and slot 1 the junior MVP; a slot stays null when its id is 0.
        var mvps = new RaidBossAttacker[2];
        if (mvpId > 0)
        {
            mvps[0] = Attackers.TryGetValue(mvpId);
        }
        if (jmvpId > 0)
        {
            mvps[1] = Attackers.TryGetValue(jmvpId);
        }

        return mvps;
    }
    #endregion

    public RaidBossAttacker GetScout()
    {
        return Attackers.TryGetValue(ScoutId);
    }

    public RaidBossAttacker GetFinisher()
    {
        // A FinisherId of 0 or below means no finisher and returns null without a lookup.
        if (FinisherId <= 0)
        {
            return null;
        }

        return Attackers.TryGetValue(FinisherId);
    }

    public bool WasScoutedByMyGuild()
    {
        var guild = SuperNovaModelManager.Instance.Get<Guild>();
        // False when no Guild model exists; otherwise true only for a boss shared with this
        // guild's id.
        return guild != null && guild.Id == SharedWithGuildId;
    }

    public bool WasAttackedByMe()
    {
        var gamer = SuperNovaModelManager.Instance.Get<Gamer>();
        return Attackers.ContainsKey(gamer.Id);
    }

    public int GetDamageByMe()
    {
        var gamer = SuperNovaModelManager.Instance.Get<Gamer>();
        var myAttacker = Attackers.TryGetValue(gamer.Id);
        // -1 marks a gamer who is not among the attackers, keeping that case apart from a recorded
        // damage of 0.
        return myAttacker != null ? myAttacker.Damage : -1;
    }

    public Const.RaidBossRewardType[] GetEarnedRewardTypes(bool mainMvp, bool juniorMvp, bool guildBonus)
    {
        var rewardTypes = new List<Const.RaidBossRewardType>();
        var gamer = SuperNovaModelManager.Instance.Get<Gamer>();

        var scout = GetScout();
        if (scout != null && scout.Id == gamer.Id) rewardTypes.Add(Const.RaidBossRewardType.Scout);

        var finisher = GetFinisher();
        if (finisher != null && finisher.Id == gamer.Id) rewardTypes.Add(Const.RaidBossRewardType.Finisher);

        if (WasAttackedByMe()) rewardTypes.Add(Const.RaidBossRewardType.Assist);

        // Depends on the attacker count reaching the master threshold, e.g. 5 attackers against a
        // threshold of 5, not on who the current gamer is.
        if (raidDM.IsShareable && Attackers.Count >= raidDM.SocialBonusUserCount)
        {
            rewardTypes.Add(Const.RaidBossRewardType.Social);
        }

        // The MVP and guild types come from the caller's flags, not from GetMVPs.
        if (mainMvp) rewardTypes.Add(Const.RaidBossRewardType.Mvp);

        if (juniorMvp) rewardTypes.Add(Const.RaidBossRewardType.JuniorMvp);

        if (guildBonus) rewardTypes.Add(Const.RaidBossRewardType.Guild);

        return rewardTypes.ToArray();
    }
}
