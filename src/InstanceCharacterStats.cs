/*
 * Builds stats for a given character id at a fixed level by cloning the player's copy of that
 * character, when one exists, and setting the clone's Xp to that level's threshold.
 */
using UnityEngine;

public class InstanceCharacterStats : CharacterStats
{
    public InstanceCharacterStats(int characterId, int level) : base(characterId, level, -1)
    {
        var characters = BridaFen.Common.SuperNovaModelManager.Instance.Get<Gamer>().Characters;
        Gamer.Character character = characters.TryGetValue(characterId.ToString());
        if (character != null)
        {
            gamerCharacter = character.Clone() as Gamer.Character;
            gamerCharacter.Xp = ThriftMasterData.CharacterLevel.GetXpForLevel(level);
        }
    }
}
