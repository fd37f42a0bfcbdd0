/*
 * Fills an equipment detail panel from an EquipmentStats. It sets the name, rarity, thumbnail, the
 * commander wearing the item, race and affinity icons for souls, an owned quantity for gear, and
 * four stat labels. A null stats resets the panel through SetDefaultUI instead. inUseLabel,
 * quantityIconContainer, quantityLabel and the stat labels are null-checked, so the same component
 * works on prefabs that leave them unassigned.
 */
using BridaFen.Common;
using UnityEngine;
using UnityEngine.UI;

public class EquipmentInfoComponent : MonoBehaviour
{
    [SerializeField]
    private Text nameLabel;
    [SerializeField]
    private GameObject inUseLabel;
    [SerializeField]
    private RarityComponent rarityComponent;
    [SerializeField]
    private ItemThumbnail itemThumbnail;
    [SerializeField]
    private GameObject equippedCommander;
    [SerializeField]
    private ItemThumbnail commanderProxy;
    [SerializeField]
    private Image raceIcon;
    [SerializeField]
    private Image affinityIcon;
    [SerializeField]
    private Text hpLabel;
    [SerializeField]
    private Text atkLabel;
    [SerializeField]
    private Text defLabel;
    [SerializeField]
    private Text wisLabel;
    [SerializeField]
    private EquipmentBgComponent equipmentBgComponent;

    [SerializeField]
    private GameObject quantityIconContainer;

    [SerializeField]
    private Text quantityLabel;

    public void Initialize(EquipmentStats stats)
    {
        // This runs before the null check, so the background also receives null stats.
        equipmentBgComponent.SetRarityBg(stats);

        if (stats == null)
        {
            SetDefaultUI();
            return;
        }

        nameLabel.text = stats.Name;
        rarityComponent.Init(stats.Rarity, 0);
        itemThumbnail.LoadThumbnail(stats.ProductType, stats.ID, Const.CharacterAssetType.Face);

        if (inUseLabel != null)
        {
            inUseLabel.SetActive(stats.IsInUse);
        }

        // EquippedBy holds a character id. A value above zero loads that commander's face as a
        // character thumbnail; otherwise the proxy is cleared and hidden.
        if (stats.EquippedBy > 0)
        {
            equippedCommander.SetActive(true);
            commanderProxy.LoadThumbnail(Const.ProductType.Character, stats.EquippedBy, Const.CharacterAssetType.Face);
        }
        else
        {
            commanderProxy.Clear();
            equippedCommander.SetActive(false);
        }

        if (stats.ProductType == Const.ProductType.Soul)
        {
            // Only the Soul product type is cast to SoulStats, to read its race and affinity
            // values.
            SoulStats soulStats = (SoulStats)stats;

            CharacterStatsBase.SetRaceIcon(raceIcon, (Const.Race)soulStats.Race);
            CharacterStatsBase.SetAffinityIcon(affinityIcon, (Const.Affinity)soulStats.Affinity);
            raceIcon.gameObject.SetActive(true);
            affinityIcon.gameObject.SetActive(true);
        }
        else
        {
            raceIcon.gameObject.SetActive(false);
            affinityIcon.gameObject.SetActive(false);
        }

        // The quantity badge only exists on some prefabs. When present, it is shown for gear and
        // hidden for every other type.
        if (quantityIconContainer != null)
        {
            if (stats.ProductType == Const.ProductType.Gear)
            {
                quantityIconContainer.SetActive(true);
                var gamer = SuperNovaModelManager.Instance.Get<Gamer>();
                string quantity = "0";
                Gamer.Item itemGamer;
                // The player's items are keyed by the stats ID as text. Gear the player does not
                // hold keeps the "0" set above.
                if (gamer.Items.TryGetValue(stats.ID.ToString(), out itemGamer))
                {
                    // 9999 is the fallback passed to GetIntValue. Quantities above the cap display
                    // as "+" followed by the cap, so 12000 shows "+9999". Counts at or below the
                    // cap show exactly.
                    int Cap = ThriftMasterData.KeyValue.GetIntValue("material_display_cap", 9999);
                    if (itemGamer.Quantity > Cap)
                    {
                        quantity = "+" + Cap.ToString();
                    }
                    else
                    {
                        quantity = itemGamer.Quantity.ToString();
                    }
                }

                if (quantityLabel != null)
                {
                    quantityLabel.text = quantity;
                }
            }
            else
            {
                quantityIconContainer.SetActive(false);
            }
        }

        SetLabel(hpLabel, stats.Hp);
        SetLabel(atkLabel, stats.Attack);
        SetLabel(defLabel, stats.Defense);
        SetLabel(wisLabel, stats.Wisdom);
    }

    /// <summary>
    /// Resets to an empty panel with zeroed stats. The quantity container keeps whatever visibility
    /// it already had.
    /// </summary>
    private void SetDefaultUI()
    {
        nameLabel.text = string.Empty;
        rarityComponent.Init(0, 0);
        itemThumbnail.Clear();
        equippedCommander.SetActive(false);
        commanderProxy.Clear();
        raceIcon.gameObject.SetActive(false);
        affinityIcon.gameObject.SetActive(false);

        SetLabel(hpLabel, 0);
        SetLabel(atkLabel, 0);
        SetLabel(defLabel, 0);
        SetLabel(wisLabel, 0);

        if (inUseLabel != null)
        {
            inUseLabel.SetActive(false);
        }
    }

    /// <summary>
    /// Labels left unassigned are skipped, so layouts without some stat fields still work.
    /// </summary>
    private void SetLabel(Text label, int value)
    {
        if (label != null)
        {
            label.text = value.ToString();
        }
    }
}
