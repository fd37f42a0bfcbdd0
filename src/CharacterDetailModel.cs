/*
 * Holds the data handed to a character detail scene: an array of characters, a selection info, and
 * the index of the character shown, plus a single-character property for other detail screens.
 * GetCurrentCharacter reads through a clamped index, UpdateCurrentCharacter moves that index by
 * id, and ReplaceCharacter swaps an entry in place.
 */
using BridaFen.SceneTransitionManager;
using UnityEngine;

public class CharacterDetailModel : SceneModel
{
    public CharacterStats[] CharacterList { get; private set; }
    public SelectionInfo SelectionInfo { get; private set; }
    public int StartIndex { get; private set; }

    /// <summary>
    /// The one character of an older detail screen (train, absolve, dismiss, equip), set by the
    /// screen that pushes it.
    /// </summary>
    public CharacterStats CharacterStats { get; set; }

    /// <summary>
    /// Leaves CharacterList null, so the three list methods below throw until the three-argument
    /// constructor has been used.
    /// </summary>
    public CharacterDetailModel()
    {
    }

    public CharacterDetailModel(
        CharacterStats[] characterStatsList, SelectionInfo selectionInfo, int startIndex)
    {
        CharacterList = characterStatsList;
        SelectionInfo = selectionInfo;
        StartIndex = startIndex;
    }

    public CharacterStats GetCurrentCharacter()
    {
        // Clamping keeps a stale index usable: with 3 characters, StartIndex 5 reads index 2 and
        // -1 reads index 0.
        int index = Mathf.Clamp(StartIndex, 0, CharacterList.Length - 1);
        return CharacterList[index];
    }

    /// <summary>
    /// Returns the list's own entry rather than the passed stats; with no id match it returns null
    /// and leaves StartIndex unchanged.
    /// </summary>
    public CharacterStats UpdateCurrentCharacter(CharacterStats stats)
    {
        int index = 0;
        foreach (CharacterStats charStats in CharacterList)
        {
            if (charStats.Id == stats.Id)
            {
                StartIndex = index;
                return charStats;
            }
            ++index;
        }
        return null;
    }

    /// <summary>
    /// Only the first matching entry is replaced; the array is the one given to the constructor, so
    /// its owner sees the change.
    /// </summary>
    public void ReplaceCharacter(int oldId, CharacterStats newStats)
    {
        for (int i = 0; i < CharacterList.Length; ++i)
        {
            if (CharacterList[i].Id == oldId)
            {
                CharacterList[i] = newStats;
                break;
            }
        }
    }
}
