/*
 * Shows a commander's HP, attack, defense and wisdom by building a CharacterStats from the
 * commander's id when the base loader calls ProcessLoad. Awake blanks all four labels first.
 */
using UnityEngine;

public class CommanderStatsLoader : BaseCommanderLoader {
	[SerializeField]
	UITextFormatter hpLabel;

	[SerializeField]
	UITextFormatter attackLabel;

	[SerializeField]
	UITextFormatter defenseLabel;

	[SerializeField]
	UITextFormatter wisdomLabel;

	void Awake() {
		hpLabel.text.text = attackLabel.text.text = defenseLabel.text.text = wisdomLabel.text.text = string.Empty;
	}

	protected override void ProcessLoad() {
		var stats = new CharacterStats(commanderInfo.Id, 0, -1);
		hpLabel.SetValue(stats.Hp);
		attackLabel.SetValue(stats.Attack);
		defenseLabel.SetValue(stats.Defense);
		wisdomLabel.SetValue(stats.Wisdom);
	}
}
