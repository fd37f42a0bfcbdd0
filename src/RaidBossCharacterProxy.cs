using System;

/// <summary>
/// A CharacterProxy for a raid boss: loads the raid boss prefab, and lets the boss's animations
/// read its current HP fraction through GetCurrentRaidBossHpPercent.
/// </summary>
public class RaidBossCharacterProxy : CharacterProxy
{
    public Func<float> GetCurrentRaidBossHpPercent = () => 1f;

    protected override string CharacterAssetPath
    {
        get { return AssetPath.GetRaidBossAssetPath(Const.CharacterAssetType.Full, CharacterId); }
    }
}
