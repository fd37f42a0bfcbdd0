/*
 * Fills one immunity badge with the effect's icon from a sprite library and a label localized from
 * the effect's key.
 */
using BridaFen;
using UnityEngine;
using UnityEngine.UI;

public class RaidBossDetailImmunityIcon : MonoBehaviour {
    [SerializeField]
    private Image icon;

    [SerializeField]
    private Text label;

    public void Init(SpriteLibrary library, ThriftMasterData.BattleBuffEffect effect) {

        this.icon.sprite = library.GetSprite(effect.IconName);
        this.icon.color = Const.StatsNormalColor;

        this.label.text = BBLocalization.Get("raidboss_immune_" + effect.Key);
    }
}
