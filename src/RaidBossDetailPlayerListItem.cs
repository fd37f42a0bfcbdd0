/*
 * Shows one raid boss attacker row: portrait, nickname, damage, attack count and a background for
 * the row's role. Init resets the inherited highlight flag on every call, then sets it for role
 * rows: all of them when checkMyId is false, only the local gamer's when it is true. A null
 * attacker shows "--" placeholders and no highlight. The gamer background marks the local player's
 * Assist row, and each role background needs both the highlight and the matching role.
 */
using BridaFen;
using BridaFen.Common;
using UnityEngine;
using UnityEngine.UI;

public class RaidBossDetailPlayerListItem : RaidBossPlayerHighlight {
    [SerializeField]
    private ItemThumbnail characterIcon;

    [SerializeField]
    private Text nameText;

    [SerializeField]
    private Text damageText;

    [SerializeField]
    private Text attacksText;

    [SerializeField]
    private GameObject gamerBg;

    [SerializeField]
    private GameObject scoutBg;

    [SerializeField]
    private GameObject mvpBg;

    [SerializeField]
    private GameObject juniorMvpBg;

    [SerializeField]
    private GameObject finisherBg;

    public void Init(RaidBossAttacker attacker, Const.RaidBossRewardType rewardType, bool checkMyId) {
        long gamerId = SuperNovaModelManager.Instance.Get<Gamer>().Id;

        this.IsHighlighted = false;

        string damageString;
        if (attacker == null) {
            this.nameText.text = "--";
            damageString = "--";
            this.attacksText.text = "--";
        }
        else {
            // Only ids above zero load a portrait; otherwise the thumbnail is left as it was.
            if (attacker.PortraitCommanderId > 0) {
                this.characterIcon.LoadThumbnail(Const.ProductType.Character, attacker.PortraitCommanderId, Const.CharacterAssetType.Face);
            }
            this.nameText.text = attacker.Nickname;
            damageString = attacker.Damage.ToString();

            // Any count other than 1 uses the plural template, so 0 shows as "0 Attacks".
            this.attacksText.text = attacker.TimesAttacked != 1 ? BBLocalization.Get("raidboss_detail_attacks", "{0} Attacks") : BBLocalization.Get("raidboss_detail_attacks_singular", "1 Attack");
            this.attacksText.text = string.Format(this.attacksText.text, attacker.TimesAttacked);

            switch (rewardType) {
                case Const.RaidBossRewardType.Scout:
                case Const.RaidBossRewardType.Mvp:
                case Const.RaidBossRewardType.JuniorMvp:
                case Const.RaidBossRewardType.Finisher:
                    // Assist rows never set the highlight, so they never show a role background or
                    // particles.
                    this.IsHighlighted = !checkMyId || attacker.Id == gamerId;
                    break;
            }
        }

        // The damage template is filled with "--" when there is no attacker.
        this.damageText.text = string.Format(BBLocalization.Get("raidboss_detail_damage_dealt"), damageString);

        this.gamerBg.SetActive(attacker != null && rewardType == Const.RaidBossRewardType.Assist && attacker.Id == gamerId);
        this.scoutBg.SetActive(this.IsHighlighted && rewardType == Const.RaidBossRewardType.Scout);
        this.mvpBg.SetActive(this.IsHighlighted && rewardType == Const.RaidBossRewardType.Mvp);
        this.juniorMvpBg.SetActive(this.IsHighlighted && rewardType == Const.RaidBossRewardType.JuniorMvp);
        this.finisherBg.SetActive(this.IsHighlighted && rewardType == Const.RaidBossRewardType.Finisher);
    }
}
