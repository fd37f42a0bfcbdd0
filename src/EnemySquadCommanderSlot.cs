/*
 * Fills one commander slot in an enemy squad row. A known character in a normal squad gets its
 * face, race, affinity, name and level. A random placeholder squad hides the stats, shows the
 * random label, and shows either the character's face and race (when its Id is above 0) or a
 * default portrait. Any other case hides everything.
 */
using UnityEngine;
using UnityEngine.UI;
using BridaFen.Common;

public class EnemySquadCommanderSlot : MonoBehaviour
{
    [SerializeField]
    ItemThumbnail commanderFace;

    [SerializeField]
    Text nameLabel;

    [SerializeField]
    Image raceIcon;

    [SerializeField]
    Image affinityIcon;

    [SerializeField]
    Text levelLabel;

    [SerializeField]
    GameObject levelObjects;

    [SerializeField]
    GameObject nameObjects;

    [SerializeField]
    GameObject randText;

    public void Init(IGamerCharacterStats character, bool isRandomPlaceholderSquad = false)
    {
        // The thumbnail is cleared first, so a reused slot never keeps the previous commander's
        // face.
        commanderFace.Clear();
        if (character != null && !isRandomPlaceholderSquad) {
            commanderFace.LoadThumbnail(Const.ProductType.Character, character.Id, Const.CharacterAssetType.Face);
            CharacterStatsBase.SetRaceIcon(raceIcon, (Const.Race)character.Race, null);
            CharacterStatsBase.SetAffinityIcon(affinityIcon, (Const.Affinity)character.Affinity);

            if (nameLabel != null) {
                nameLabel.text = character.Name;
            }

            if (levelLabel != null) {
                levelLabel.text = string.Format("Lv {0}", character.Level);
            }

            randText.SetActive(false);

        }  else if (isRandomPlaceholderSquad) {            
            HideStatObjects();
            randText.SetActive(true);
            if (character != null && character.Id > 0) {
                commanderFace.LoadThumbnail(Const.ProductType.Character, character.Id, Const.CharacterAssetType.Face);
                // HideStatObjects just hid the race icon, so it is turned back on here to show the
                // placeholder's race.
                raceIcon.gameObject.SetActive(true);
                CharacterStatsBase.SetRaceIcon(raceIcon, (Const.Race)character.Race, null);
            } else {
                commanderFace.LoadDefaultThumbnailForObject(Const.ProductType.Character, Const.CharacterAssetType.Portrait);
            }
        } else {
            HideStatObjects();
        }
    }

    void HideStatObjects()
    {
            // The level and name groups are null-checked. The icons and the random label are used
            // without a check.
            if (levelObjects != null) {
                levelObjects.SetActive(false);
            }

            if (nameObjects != null) {
                nameObjects.SetActive(false);
            }

            affinityIcon.gameObject.SetActive(false);
            raceIcon.gameObject.SetActive(false);
            randText.SetActive(false);
    }
}
