using UnityEngine;

/// <summary>
/// The NGUI icon and level helpers the selection and stats screens call on a character.
/// </summary>
public partial class CharacterStats
{
    public void SetRace(UISprite icon)
    {
        BaseStats.SetRaceIcon(icon, (Const.Race)Race);
    }

    public void SetAffinity(UISprite icon)
    {
        SetAffinity(Affinity, icon);
    }

    public static void SetAffinity(int affinity, UISprite icon)
    {
        BaseStats.SetAffinityIcon(icon, (Const.Affinity)affinity);
    }

    /// <summary>
    /// Shows the first rarity children of the container, one star each, and hides the rest.
    /// </summary>
    public static void SetRarity(int rarity, GameObject container, bool canEvolve)
    {
        for (int i = 0; i < container.transform.childCount; i++)
        {
            container.transform.GetChild(i).gameObject.SetActive(i < rarity);
        }
    }

    public long GetXpForLevel(int level)
    {
        return ThriftMasterData.CharacterLevel.GetXpForLevel(level);
    }

    public int GetLevelFromXp(long xp)
    {
        return ThriftMasterData.CharacterLevel.GetLevelFromXp(xp);
    }
}
