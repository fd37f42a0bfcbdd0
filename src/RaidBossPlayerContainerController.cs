/*
 * Drives the raid boss player summary: four role rows, an attacker count, and a social panel with
 * social and guild bonus progress. Configure fills the rows and social progress and stores the
 * guild bonus target. SetSocialActive switches between the attacker count and the social panel and
 * fills guild progress from that stored target, so Configure must run first.
 */
using BridaFen;
using BridaFen.Common;
using UnityEngine;
using UnityEngine.UI;

public class RaidBossPlayerContainerController : MonoBehaviour {
    [SerializeField]
    private RaidBossDetailPlayerListItem mvpPlayerController;

    [SerializeField]
    private RaidBossDetailPlayerListItem juniorMvpPlayerController;

    [SerializeField]
    private RaidBossDetailPlayerListItem scoutPlayerController;

    [SerializeField]
    private RaidBossDetailPlayerListItem finisherPlayerController;

    [SerializeField]
    private GameObject attackersContainer;

    [SerializeField]
    private Text attackersText;

    [SerializeField]
    private GameObject socialContainer;

    [SerializeField]
    private Image socialBg;

    [SerializeField]
    private Text socialText;

    [SerializeField]
    private RaidBossPlayerHighlight socialHighlight;

    [SerializeField]
    private Image guildBg;

    [SerializeField]
    private Text guildText;

    [SerializeField]
    private RaidBossPlayerHighlight guildHighlight;

    [SerializeField]
    private Color notHighlight;

    [SerializeField]
    private Color highlight;

    private int guildBonusUserCount;

    public void Configure(RaidBossInstance rbInstance) {
        RaidBossAttacker[] mvps = rbInstance.GetMVPs();

        // Passing true for checkMyId highlights a role row only when the local gamer holds that
        // role.
        this.mvpPlayerController.Init(mvps[0], Const.RaidBossRewardType.Mvp, true);
        this.juniorMvpPlayerController.Init(mvps[1], Const.RaidBossRewardType.JuniorMvp, true);
        this.scoutPlayerController.Init(rbInstance.GetScout(), Const.RaidBossRewardType.Scout, true);
        this.finisherPlayerController.Init(rbInstance.GetFinisher(), Const.RaidBossRewardType.Finisher, true);

        ThriftMasterData.RaidBoss raidDM = rbInstance.raidDM;
        int attackers = rbInstance.Attackers.Count;
        int socialCount = raidDM.SocialBonusUserCount;
        bool hasScoutedByMyGuild = rbInstance.WasScoutedByMyGuild();

        // Zero disables guild progress: it is zero unless the boss is shareable and was scouted by
        // the local player's guild.
        this.guildBonusUserCount = !raidDM.IsShareable || !hasScoutedByMyGuild  ? 0 : raidDM.GuildBonusUserCount;

        this.attackersText.text = attackers.ToString();
        // Shows "--" for non-shareable bosses or a non-positive target; otherwise the template
        // receives the current attackers and the target.
        this.socialText.text = !raidDM.IsShareable || socialCount <= 0 ? "--" : string.Format(BBLocalization.Get("raidboss_social_count"), attackers, socialCount);

        // E.g. a shareable boss with a social target of 10 and 12 attackers is reached and gets
        // the highlight color; 9 attackers is not.
        bool socialReached = raidDM.IsShareable && socialCount > 0 && attackers >= socialCount;

        if (this.socialBg != null) {
            this.socialBg.color = !socialReached ? notHighlight : highlight;
        }

        if (this.socialHighlight != null) {
            this.socialHighlight.IsHighlighted = socialReached;
        }
    }

    /// <summary>
    /// Showing the social panel hides the attacker count and vice versa; guild text and highlight
    /// are updated only when showing.
    /// </summary>
    public void SetSocialActive(bool active, int guildCount = 0) {
        this.attackersContainer.SetActive(!active);
        this.socialContainer.SetActive(active);

        if (active) {
            bool guildReached = false;
            if (this.guildBonusUserCount > 0) {
                this.guildText.text = string.Format(BBLocalization.Get("raidboss_guild_count"), guildCount, this.guildBonusUserCount);
                // E.g. a target of 5 with 3 guild attackers stays unhighlighted; 5 or more reaches
                // it.
                guildReached = guildCount >= this.guildBonusUserCount;
            } else {
                this.guildText.text = "--";
            }

            if (this.guildBg != null) {
                this.guildBg.color = !guildReached ? notHighlight : highlight;
            }

            if (this.guildHighlight != null) {
                this.guildHighlight.IsHighlighted = guildReached;
            }
        }
    }
}
