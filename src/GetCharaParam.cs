/*
 * Builds the character data that get-character cutins display. It prefers the player's owned copy
 * of the character.
 */
using BridaFen.Common;

public class GetCharaParam
{
    public CharacterStats Character;
    public string Type;
    public int Value;
    public bool IsFeatured;
    public string FeaturedText;

    public GetCharaParam(int charId, string type, int value, bool isFeatured, string featuredText)
    {
        // The id becomes a string key. When there is no entry, the lookup returns null and the
        // code falls back to a new CharacterStats(charId, 0, -1).
        var myCharacter = SuperNovaModelManager.Instance.Get<Gamer>().Characters.TryGetValue(charId.ToString(), null);
        if (myCharacter != null)
        {
            Character = myCharacter.GetStats();
        }
        else
        {
            Character = new CharacterStats(charId, 0, -1);
        }

        Type   = type;
        Value  = value;
        IsFeatured = isFeatured;
        FeaturedText = featuredText;
    }
}
