/*
 * Fills an equipment stats panel from either a SoulStats or a GearStats. Both Initialize overloads
 * do the same steps: show the rarity container and the optional new label, write the four stats as
 * text, set the name, load the thumbnail by product type and id, then pass the rarity to the
 * container.
 */
using UnityEngine;

public class LegacyEquipmentStatsInitializer : MonoBehaviour
{

    public UILabel name;
    public UILabel hitpoints;
    public UILabel attack;
    public UILabel wisdom;
    public UILabel defense;
    public GameObject newLabel;
    public BBItemThumbnail thumbnail;
    public CharacterRarityContainer rarityContainer;

    public void Initialize(SoulStats stats)
    {
        this.rarityContainer.gameObject.SetActive(true);
        // newLabel may be left unassigned, but the rarity container, the labels and the thumbnail
        // must all be set.
        if (this.newLabel != null) this.newLabel.SetActive(true);

        // The "F00" format is fixed-point with zero decimal places, so no fractional part is
        // shown.
        hitpoints.text = stats.Hp.ToString("F00");
        attack.text = stats.Attack.ToString("F00");
        wisdom.text = stats.Wisdom.ToString("F00");
        defense.text = stats.Defense.ToString("F00");

        name.text = stats.Name;
        thumbnail.LoadThumbnail(stats.ProductType, stats.ID);
        ShowRarity(stats.Rarity);
    }

    public void Initialize(GearStats stats)
    {
        this.rarityContainer.gameObject.SetActive(true);
        if (this.newLabel != null) this.newLabel.SetActive(true);

        hitpoints.text = stats.Hp.ToString("F00");
        attack.text = stats.Attack.ToString("F00");
        wisdom.text = stats.Wisdom.ToString("F00");
        defense.text = stats.Defense.ToString("F00");

        name.text = stats.Name;
        thumbnail.LoadThumbnail(stats.ProductType, stats.ID);
        ShowRarity(stats.Rarity);
    }

    public void ShowRarity(int rarity)
    {
        this.rarityContainer.SetRarity(rarity, false);
    }
}
