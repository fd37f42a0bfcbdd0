/*
 * Loads a raid boss into the commander view from raid-boss master data and the boss's current HP.
 * SetAndLoadRaidBoss stores the HP before loading. ProcessLoad gives the character proxy a
 * callback that returns HP as a fraction of max, then runs the base load; it only proceeds with a
 * RaidBossCharacterProxy.
 */
using UnityEngine;

public class RaidBossLoader : CommanderLoader {
    public int RaidBossCurrentHp;

    public void SetAndLoadRaidBoss(int raidBossId, int currentHp) {
        RaidBossCurrentHp = currentHp;
        SetAndLoad(raidBossId);
    }

    protected override void ProcessLoad() {
        var raidCharacter = characterProxy as RaidBossCharacterProxy;
        if (raidCharacter == null) {
            Log.Error(this, "Null or invalid CharacterProxy found. Please set a valid RaidBossCharacterProxy component");
        }
        else {
            raidCharacter.GetCurrentRaidBossHpPercent = GetCurrentRaidBossHpPercent;
            base.ProcessLoad();
        }
    }

    float GetCurrentRaidBossHpPercent() {
        // Multiplying by 1f forces float division, so 250 of 1000 HP yields 0.25 instead of 0.
        return RaidBossCurrentHp * 1f / commanderInfo.MaxHP;
    }

    protected override ThriftMasterData.Character AssignCharacterInfo() {
        // Looks the id up in the raid boss table and wraps the result as a Character; an unknown
        // id yields null.
        var raidBoss = BridaFen.Common.SuperNovaModelManager.Instance.Get<ThriftMasterData.MasterData>().RaidBoss.TryGetValue(commanderId, null);
        return raidBoss == null
            ? null
            : new ThriftMasterData.Character(raidBoss);
    }
}
