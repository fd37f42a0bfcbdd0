/*
 * Fills a commander panel's leader-skill and active-skill text fields from master data when the
 * base loader calls ProcessLoad. Awake blanks the name and description texts. ProcessLoad then
 * fills the leader section before the active section, and both read the commanderInfo supplied by
 * the base class. Every text write goes through SetLabelText, so an unassigned Text field is
 * skipped instead of throwing.
 */
using UnityEngine;
using UnityEngine.UI;

public class CommanderSkillStatsLoader : BaseCommanderLoader {
	[Header("Leader Skill Components")]
	[SerializeField]
	Text leaderSkillLabel;

	[SerializeField]
	Text passiveSkillLabel;

	[SerializeField]
	Text leaderSkillName;

	[SerializeField]
	Text leaderSkillDescription;

	[Header("Active Skill Components")]
	[SerializeField]
	Text activeSkillLabel;

	[SerializeField]
	Text activeSkillName;

	[SerializeField]
	Text activeSkillDescription;

	private void Awake()
	{
		SetLabelText(leaderSkillName, string.Empty);
		SetLabelText(leaderSkillDescription, string.Empty);
		SetLabelText(activeSkillName, string.Empty);
		SetLabelText(activeSkillDescription, string.Empty);
	}

	protected override void ProcessLoad() {
		ConfigLeaderSkill();
		ConfigActiveSkill();
	}

	/// <summary>
	/// The PassiveSkill flag decides which header is shown and where the skill comes from. With the
	/// flag off, a positive LeaderSkillId is looked up as a leader skill; with it on, a positive
	/// PassiveSkillId is looked up in the active-skill table. Any other case, such as the flag off
	/// with LeaderSkillId 0, shows the localized no-leader-skill text and an empty description.
	/// </summary>
	private void ConfigLeaderSkill() {
		if(leaderSkillLabel != null) {
			leaderSkillLabel.enabled = !commanderInfo.PassiveSkill;
		}

		if(passiveSkillLabel != null) {
			passiveSkillLabel.enabled = commanderInfo.PassiveSkill;
		}

		if(commanderInfo.LeaderSkillId > 0 && !commanderInfo.PassiveSkill) {
			ThriftMasterData.LeaderSkill leaderSkill = ThriftMasterData.LeaderSkill.GetLeaderSkill(commanderInfo.LeaderSkillId);
			SetLabelText(leaderSkillName, leaderSkill.Name);
			SetLabelText(leaderSkillDescription, leaderSkill.Description);
		}
		else if(commanderInfo.PassiveSkillId > 0 && commanderInfo.PassiveSkill) {
			ThriftMasterData.ActiveSkill leaderPassive = ThriftMasterData.ActiveSkill.GetActiveSkill(commanderInfo.PassiveSkillId);
			SetLabelText(leaderSkillName, leaderPassive.Name);
			SetLabelText(leaderSkillDescription, leaderPassive.Desc);
		}
		else {
			SetLabelText(leaderSkillName, BBLocalization.Get("squad_no_leader_skill"));
			SetLabelText(leaderSkillDescription, string.Empty);
		}
	}

	private void ConfigActiveSkill() {
		ThriftMasterData.ActiveSkill activeSkill = ThriftMasterData.ActiveSkill.GetActiveSkill(commanderInfo.ActiveSkillId);
		// A null lookup result means the commander has no active skill, and only the name text is
		// set.
		if(activeSkill == null) {
			SetLabelText(activeSkillName, BBLocalization.Get("squad_no_active_skill"));
		}
		else {
			SetLabelText(activeSkillName, activeSkill.Name);
			SetLabelText(activeSkillDescription, activeSkill.Desc);
		}
	}

	/// <summary>
	/// The null check lets a prefab leave any of these labels unassigned.
	/// </summary>
	private void SetLabelText(Text text, string content) {
		if(text == null) {
			return;
		}

		text.text = content;
	}
}
