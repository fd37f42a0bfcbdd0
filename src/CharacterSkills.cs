/*
 * Fills a character's skill panel from its stats. It sets the active skill's name and description
 * and a second slot showing the passive or the leader skill. It also sets an icon picked from the
 * skill stat name, the cooldown labels, and the source of the help button. Each UI reference is
 * optional and skipped when unassigned.
 */
using ThriftMasterData;
using UnityEngine;
using UnityEngine.UI;

public class CharacterSkills : MonoBehaviour
{
    public Text skillName;
    public Text skillDescription;
    public Text leaderSkillText;
    public Text leaderSkillName;
    public Text leaderSkillDescription;

    public Image skillModIcon;

    public Text originalCooldownLabel;
    public Text newCooldownLabel;

    public GameObject cooldownUpdateArrow;

    [SerializeField]
    private TipsButton skillTipsButton;

    public void SetSkillsText(IGamerCharacterStats stats)
    {
        int leaderSkillId = stats.Character.LeaderSkillId;
        int activeSkillId = stats.Character.ActiveSkillId;
        int passiveSkillId = stats.Character.PassiveSkillId;

        // The values start empty, so a missing skill or a failed lookup blanks its label rather
        // than leaving text from a previous character.
        string sName = string.Empty;
        string lName = string.Empty;
        string sDesc = string.Empty;
        string lDesc = string.Empty;

        // The passive slot needs both the PassiveSkill flag and a positive id; otherwise the
        // leader skill is used when its id is positive. Passive skills are looked up in the
        // ActiveSkill table too.
        bool hasPassive = stats.Character.PassiveSkill && passiveSkillId > 0;

        if (activeSkillId > 0)
        {
            ActiveSkill activeSkill = ActiveSkill.GetActiveSkill(activeSkillId);
            if (activeSkill != null)
            {
                sName = activeSkill.Name;
                sDesc = activeSkill.Desc;
            }
        }

        if (hasPassive)
        {
            ActiveSkill passiveSkill = ActiveSkill.GetActiveSkill(passiveSkillId);

            if (passiveSkill != null)
            {
                lName = passiveSkill.Name;
                lDesc = passiveSkill.Desc;
            }
        }
        else if (leaderSkillId > 0)
        {
            LeaderSkill leaderSkill = LeaderSkill.GetLeaderSkill(leaderSkillId);
            if (leaderSkill != null)
            {
                lName = leaderSkill.Name;
                lDesc = leaderSkill.Description;
            }
        }

        if (skillModIcon != null)
        {
            // The sprite name comes from the lowercased SkillStat; for example, a SkillStat of
            // "Attack" looks up "icon_attack". When no sprite is found, the image is hidden by
            // zero alpha instead of being disabled.
            string iconName = "icon_" + stats.Character.SkillStat.ToLower();
            Sprite sprite = SpriteManager.Instance.GetSpriteByName(iconName);

            if (sprite != null)
            {
                skillModIcon.sprite = sprite;
                BBUtils.SetImageAlpha(skillModIcon, 1f);
            }
            else
            {
                //handle null skill Stats
                BBUtils.SetImageAlpha(skillModIcon, 0f);
                skillModIcon.sprite = null;
            }
        }

        if (skillName != null)
        {
            skillName.text = sName;
        }

        if (skillDescription != null)
        {
            skillDescription.text = sDesc;
        }

        if (leaderSkillName != null)
        {
            leaderSkillName.text = lName;
        }

        if (leaderSkillDescription != null)
        {
            leaderSkillDescription.text = lDesc;
        }

        if (originalCooldownLabel != null)
        {
            originalCooldownLabel.text = stats.Character.SkillSpeed.ToString();
        }

        if (newCooldownLabel != null)
        {
            // The new cooldown and its arrow appear only for awakened characters; otherwise the
            // new label is blank and the arrow hidden.
            newCooldownLabel.text = (stats.IsCharacerAwaken == false) ? string.Empty : stats.Cooldown.ToString();
        }

        if (cooldownUpdateArrow != null)
        {
            cooldownUpdateArrow.SetActive(stats.IsCharacerAwaken);
        }

        // These two switches are the same now, but they might not be in the future.
        // Having two switches is also more consistent with the part that chooses text values.

        if (leaderSkillText != null)
        {
            // The title follows the PassiveSkill flag alone, while the skill text above also needs
            // a positive passive id. The passive title has a null fallback, unlike the leader one.
            leaderSkillText.text = (!stats.Character.PassiveSkill) ? BBLocalization.Get("ui_leader_skill", "Leader Skill") : BBLocalization.Get("ui_passive_skill_title", null);
        }

        if (skillTipsButton != null)
        {
            // The help source follows the same flag as the title, so the title and the help topic
            // always agree.
            if (stats.Character.PassiveSkill)
                skillTipsButton.SetInfoSource("passive_skill_help");
            else
                skillTipsButton.SetInfoSource("leader_skill_help");
        }
    }
}
