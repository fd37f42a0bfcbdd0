/// <summary>
/// Where a character sits in a set of squads: squad index and slot index; -1 for both when the
/// character is in no squad.
/// </summary>
public struct DeckPosition
{
    public int deckIndex;
    public int slotIndex;

    public static DeckPosition CreateDefault()
    {
        return new DeckPosition { deckIndex = -1, slotIndex = -1 };
    }
}
