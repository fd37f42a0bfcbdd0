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

    /// <summary>
    /// The level for xp, the XP at which that level starts and the XP of the next one (-1 at the
    /// top level).
    /// </summary>
    public void GetLevelFromXp(long xp, out int level, out int levelXp, out int nextLevelXp)
    {
        long start, next;
        ThriftMasterData.CharacterLevel.GetLevelFromXp(xp, out level, out start, out next);
        levelXp = (int)start;
        nextLevelXp = (int)next;
    }

    /// <summary>
    /// The Evo of the last form in this character's evolution line.
    /// </summary>
    public int EvoMax
    {
        get
        {
            var characters = BridaFen.Common.SuperNovaModelManager.Instance.Get<ThriftMasterData.MasterData>().Character;
            ThriftMasterData.Character last = Character;
            while (last.EvolvesInto > 0 && characters.ContainsKey(last.EvolvesInto))
            {
                last = characters[last.EvolvesInto];
            }
            return last.Evo;
        }
    }

    /// <summary>
    /// The one-based number of the player's squad that holds this character, 0 when none does.
    /// </summary>
    public int DeckNumber
    {
        get { return BridaFen.Common.SuperNovaModelManager.Instance.Get<Gamer>().Decks.GetCharacterDeckPosition(Id).deckIndex + 1; }
    }
}
