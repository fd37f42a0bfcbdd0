/*
 * Data for the max-level boost confirmation, in which a material character is spent to raise a
 * base character's boosted max level. The constructor resolves the localized title and message and
 * records the current and resulting boost. WarningMsg uses GetAscencionLevelsToConsume to say how
 * much of the material's ascension the boost uses up.
 */
using BridaFen.MVP;
using UnityEngine;

public class MaxLevelBoostPopupModel : PopupModel {

    public const string lostCommanderMsg = "ui_max_level_boost_confirmation_char_lost";

    public const string newCommanderMsg = "ui_max_level_boost_confirmation_char_updated";

    // Base Char data
    public IGamerCharacterStats BaseCharacter { get; protected set; }

    // Material Char data
    public IGamerCharacterStats MaterialCharacter { get; protected set; }

    public string Title { get; protected set; }

    public string Message { get; protected set; }

    public int NewMaxLevelBoost { get; protected set; }

    public int MaxLevelBoostBefore { get; set; }

    public System.Action onConfirm;

    public MaxLevelBoostPopupModel(IGamerCharacterStats baseCharacter, IGamerCharacterStats materialCharacter, System.Action onConfirm) {
        scene = SceneName.MaxLevelBoostPopupScene;
        this.MaterialCharacter = materialCharacter;
        this.BaseCharacter = baseCharacter;
        this.onConfirm = onConfirm;
        Title = BBLocalization.Get("popup_max_lvl_boost_title");
        Message = string.Format("{0}{1}", BaseCharacter.Name, BBLocalization.Get("popup_max_lvl_boost_message"));

        // Recorded at construction so the popup can show the boost before the merge next to the
        // value computed on the next line.
        MaxLevelBoostBefore = BaseCharacter.BoostedMaxLevel;
        NewMaxLevelBoost = CharacterHelper.GetMaxLevelBoostForMaterial(BaseCharacter, MaterialCharacter);

    }

    // Display Methods
    // Warning message for how many commanders merging will consume
    public string WarningMsg {
        get {
            string warning;
            int ascConsumed = GetAscencionLevelsToConsume();
            // If the material keeps zero or more ascension levels, the warning shows what remains
            // against its maximum; otherwise the material character is reported as lost.
            if ((MaterialCharacter.Ascension - ascConsumed) >= 0) {
                warning = string.Format(BBLocalization.Get(newCommanderMsg), MaterialCharacter.Ascension - ascConsumed, MaterialCharacter.Character.MaxAsc);
            } else {
                warning = BBLocalization.Get(lostCommanderMsg);
            }
            return warning;
        }
    }

    public int GetAscencionLevelsToConsume() {

        int levelBoostCapPerRarity = CharacterHelper.LevelBoostCapPerRarity;
        int levelBoostPerChar = CharacterHelper.LevelBoostPerChar;

        int ascLvl = MaterialCharacter.Ascension;

        // Example: if the cap per rarity is 10 and the boost per character is 5, a base of rarity
        // 2 with boosted max 3 has potential 23; a material of rarity 3 gives newBaseRarityMax 40,
        // boostDiff 17, and integer division gives 3 levels needed.
        int basePotential = (BaseCharacter.Rarity * levelBoostCapPerRarity) + (BaseCharacter.BoostedMaxLevel);
        int newBaseRarityMax = (MaterialCharacter.Rarity + 1) * levelBoostCapPerRarity;
        int boostDiff = Mathf.Max(0, newBaseRarityMax - basePotential);

        int ascNeeded = boostDiff / levelBoostPerChar;

        // The cap is ascension plus one, which drives the remainder in WarningMsg to -1 and
        // selects the lost-character warning.
        ascNeeded = Mathf.Min(ascNeeded, ascLvl + 1);

        return ascNeeded;

    }

}
