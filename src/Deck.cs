/// <summary>
/// Deck
/// A collection of gamer character id's
/// </summary>
public class Deck : DeckBase
{
    /// <summary>
    /// Returns the deck's cooldown in a hardcoded way when no other information can be retrieved
    /// </summary>
    /// <returns>The deck's cooldown in a hardcoded way when no other information can be retrieved</returns>
    public override int GetCurrentCooldownForCharacter(int characterId)
    {
        // -1 is the "no cooldown information" value, matching the base class when a character is
        // not found.
        return -1;
    }
}
