/*
 * Header cell of the raid boss detail table: portrait, stats, skill text, immunity badges, social
 * and guild bonus requirements, challenger count, expiry timer and guild icon. Init fills the
 * boss-specific static content only on its first call for this object; later calls, such as
 * refreshes from a new sync, update only the challenger count, the timer and the guild section.
 * GetHeight is called on the prefab before any cell exists, so the table can size this row to
 * match the sections Init will hide.
 */
using System;
using BridaFen;
using BridaFen.Common;
using BridaFen.MVP;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(LayoutElement))]
public class RaidBossDetailInfoListItem : MonoBehaviour {
    [SerializeField]
    private ItemThumbnail portrait;

    [SerializeField]
    private TimerLabelController expiresAtController;

    [SerializeField]
    private Text skillDescriptionText;

    [SerializeField]
    private Text socialRequirementText;

    [SerializeField]
    private Text guildRequirementText;

    [SerializeField]
    private Text attackersAmountText;

    [SerializeField]
    private LayoutElement socialContainer;

    [SerializeField]
    private LayoutElement guildContainer;

    [SerializeField]
    private TextureProxy guildIcon;

    [SerializeField]
    private RaidBossDetailImmunityIcon[] immunityIcons;

    private RaidBossStatsController statsController;

    private ThriftMasterData.RaidBoss raidDM;

    void Awake()
    {
        // Expects a RaidBossStatsController on the same object; Init uses it without a null check.
        this.statsController = GetComponent<RaidBossStatsController>();

        // All immunity badges start hidden; UpdateImmunityIcons turns on only the ones it fills.
        foreach (RaidBossDetailImmunityIcon icon in this.immunityIcons) {
            icon.gameObject.SetActive(false);
        }
    }

    public void Init(RaidBossInstance rbInstance) {
        // Guarded by raidDM so the static content is set once; a reused cell keeps the content
        // from the first instance it showed.
        if (this.raidDM == null) {
            this.raidDM = rbInstance.raidDM;

            this.statsController.Init(raidDM);
            this.statsController.UpdateInstance(rbInstance);

            // Immunity badges are filled asynchronously once the buff icon library is loaded, so
            // they may appear after the rest of the cell.
            BuffIconProxy.Instance.LoadIconLibrary(this.UpdateImmunityIcons);

            this.portrait.LoadThumbnail(Const.ImageCategory.RaidBoss, Const.ProductType.Character, raidDM.Id, Const.CharacterAssetType.Face);

            ThriftMasterData.ActiveSkill skill = ThriftMasterData.ActiveSkill.GetActiveSkill(raidDM.PrimarySkillId);
            this.skillDescriptionText.text = skill != null ? skill.Desc : string.Empty;

            this.socialRequirementText.text = BBLocalization.Get("raidboss_social_requirement_content", "{0} players attack this boss");
            // The localized template's {0} receives the boss's social bonus user count.
            this.socialRequirementText.text = string.Format(this.socialRequirementText.text, this.raidDM.SocialBonusUserCount);

            this.socialContainer.gameObject.SetActive(raidDM.IsShareable);

            this.guildRequirementText.text = BBLocalization.Get("raidboss_guild_requirement_content", "{0} guild members attack this boss");
            this.guildRequirementText.text = string.Format(this.guildRequirementText.text, this.raidDM.GuildBonusUserCount);
        }

        // Runs on every Init, so the challenger count follows each sync update.
        this.attackersAmountText.text = string.Format("{0} ({1})", BBLocalization.Get("raidboss_current_challengers"), rbInstance.Attackers.Count);

        this.expiresAtController.Init(1000);
        this.expiresAtController.StartTimer(rbInstance.ExpireAt);

        // The guild container and icon are shown only when the local player's guild scouted the
        // boss, matching the height GetHeight subtracted.
        var scoutedByMyGuild = rbInstance.WasScoutedByMyGuild();
        this.guildContainer.gameObject.SetActive(scoutedByMyGuild);
        this.guildIcon.gameObject.SetActive(scoutedByMyGuild);
        if (scoutedByMyGuild) {
            this.guildIcon.ChangeAsset(AssetPath.GetGuildIconAssetPath(SuperNovaModelManager.Instance.Get<Guild>().Icon));
        }
    }

    private void UpdateImmunityIcons(SpriteLibrary library) {
        int[] ids = this.raidDM.ImmuneToCommanderEffects.ToArray();
        // Fills as many badges as both arrays allow: 5 immunity ids with 3 badges shows 3, and
        // unused badges stay hidden from Awake.
        int lenght = Mathf.Min(ids.Length, this.immunityIcons.Length);
        for (int i = 0; i < lenght; i++) {
            ThriftMasterData.BattleBuffEffect effect = ThriftMasterData.BattleBuffEffect.GetBattleBuffEffect(ids[i]);
            this.immunityIcons[i].gameObject.SetActive(true);
            this.immunityIcons[i].Init(library, effect);
        }
    }

    /// <summary>
    /// Starts from the prefab's preferred height and removes the min height of each section Init
    /// will hide; e.g. a preferred 400 with a non-shareable boss and a social min height of 60
    /// gives 340.
    /// </summary>
    public float GetHeight(RaidBossInstance rbInstance) {
        float height = GetComponent<LayoutElement>().preferredHeight;

        if (!rbInstance.raidDM.IsShareable) {
            height -= this.socialContainer.minHeight;
        }

        if (!rbInstance.WasScoutedByMyGuild()) {
            height -= this.guildContainer.minHeight;
        }

        return height;
    }
}
