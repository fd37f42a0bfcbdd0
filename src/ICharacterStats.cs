using UnityEngine;

/// <summary>
/// Defines a base data structure
/// that works with the card prefabs
/// being loaded outside of their parents
/// </summary>
public interface ICharacterStats
{
    /// <summary>
    /// The unique character id
    /// </summary>
    int Id { get; }

    /// <summary>
    /// The character name
    /// </summary>
    string Name { get; }

    /// <summary>
    /// The character HP
    /// </summary>
    int Hp { get; }

    /// <summary>
    /// The character attack power
    /// </summary>
    int Attack { get; }

    /// <summary>
    /// The character defense
    /// </summary>
    int Defense { get; }

    /// <summary>
    /// The character wisdom point
    /// </summary>
    int Wisdom { get; }

    /// <summary>
    /// The character level
    /// </summary>
    int Level { get; }

    /// <summary>
    /// The character max level
    /// </summary>
    int LevelMax { get; }

    /// <summary>
    /// The character rarity
    /// </summary>
    int Rarity { get; }

    /// <summary>
    /// Set the affinity icon for this character
    /// </summary>
    /// <param name="affinityIcon">The icon</param>
    void SetAffinity(UISprite affinityIcon);
}
