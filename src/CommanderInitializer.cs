/*
 * Fills a commander display from an ICharacterStats. Every widget is optional and null-checked, so
 * one component serves layouts that have only some of the labels, icons and textures. Stats print
 * with "F0", meaning no decimal places. Rarity, description, face texture and ascension come from
 * master data or the player's Gamer model.
 */
using BridaFen.Supernova.Client;
using UnityEngine;

public class CommanderInitializer : MonoBehaviour
{
    public UISprite affinityIcon;
    public UILabel nameLabel;
    public UILabel hpLabel;

    public UILabel attackLabel;

    public UILabel wisdomLabel;

    public UILabel defenseLabel;

    public UILabel currentLevelLabel;
    public UILabel maxLevelLabel;

    public UILabel ascensionLevelLabel;

    public GameObject rarityContainer;

    public CharacterRarityContainer characterRarityContainer = null;

    public NGUITextureProxy textureProxy;

    public GameObject newLabel;

    public UILabel extraText = null;

    public void Initialize(ICharacterStats stats)
    {
        // Fetched up front but read only for the ascension label.
        Gamer gamer = ModelManager.Instance.Get<Gamer>();
        if (affinityIcon != null)
        {
            stats.SetAffinity(affinityIcon);
        }

        SetLabel(nameLabel, stats.Name);
        SetLabel(hpLabel, stats.Hp.ToString("F0"));
        SetLabel(attackLabel, stats.Attack.ToString("F0"));
        SetLabel(wisdomLabel, stats.Wisdom.ToString("F0"));
        SetLabel(defenseLabel, stats.Defense.ToString("F0"));
        SetLabel(currentLevelLabel, stats.Level.ToString("F0"));

        if (maxLevelLabel != null)
        {
            SetLabel(maxLevelLabel, stats.LevelMax.ToString("F0"));
        }


        // rarityContainer wins when both are set. The other branch builds a fresh CharacterStats
        // for the same id, with second argument 1, to read its rarity and evolution target.
        if (rarityContainer != null)
        {
            CharacterStats.SetRarity(stats.Rarity, rarityContainer, false);
        }
        else if(characterRarityContainer != null)
        {
            CharacterStats characterStats = new CharacterStats(stats.Id, 1);
            characterRarityContainer.SetRarity(characterStats.Rarity, characterStats.EvolvesInto > 0);
        }

        if (extraText != null) {
            // The master data must contain stats.Id, because the indexer is used directly.
            ThriftMasterData.Character character = ModelManager.Instance.Get<ThriftMasterData.MasterData>().Character[stats.Id];
            extraText.text = character.Description;
        }

        if (textureProxy != null)
        {
            string assetPath = AssetPath.GetCharacterAssetPath(Const.CharacterAssetType.Face, stats.Id);
            textureProxy.ChangeAsset(assetPath);
        }

        if (ascensionLevelLabel != null)
        {
            Gamer.Character myCommander = null;
            // The key is the id as a string. If the player doesn't own the character, myCommander
            // stays null and the label keeps its old text; ascension 2 with MaxAsc 5 shows "2/5".
            gamer.Characters.TryGetValue(stats.Id.ToString(), out myCommander);
            if (myCommander != null)
            {
                ascensionLevelLabel.text = myCommander.Ascension + "/" + myCommander.Master.MaxAsc;
            }
        }
    }

    public void ShowNewLabel(bool show)
    {
        if (newLabel != null)
        {
            newLabel.SetActive(show);
        }
    }

    /// <summary>
    /// Skips absent labels, so callers need no null checks of their own.
    /// </summary>
    private void SetLabel(UILabel label, string text)
    {
        if (label != null)
        {
            label.text = text;
        }
    }
}
