using System;
using System.Collections.Generic;
using BridaFen.MVP;

/// <summary>
/// A commander's popup: its stats with the squad it is in, and what the assign button does.
/// </summary>
public class CommanderPopupModel : PopupModel
{
	public CommanderPopupModel(CharacterStats stats, string squadLabelText, List<RaceMatchBonus> raceBoosts)
	{
		this.scene = SceneName.CommanderDetailedPopupScene;
		CharacterStats = stats;
		SquadLabelText = squadLabelText;
		RaceBoosts = raceBoosts;
		Title = stats != null ? stats.Character.Name : string.Empty;
	}

	/// <summary>
	/// The older squad screens' popup: the squad label comes from the squads being edited in info,
	/// and the assign button runs onAssign.
	/// </summary>
	public CommanderPopupModel(CharacterStats stats, Action onAssign, SelectionInfo info)
		: this(stats, info.CharacterDeckNumber(stats.Id) > 0 ? string.Format(BBLocalization.Get("ui_squad"), info.CharacterDeckNumber(stats.Id)) : null, null)
	{
		OnAssignClick = onAssign;
	}

	public CharacterStats CharacterStats { get; private set; }
	public string SquadLabelText { get; private set; }
	public List<RaceMatchBonus> RaceBoosts { get; private set; }
	public string Title { get; set; }
	public string Message { get; set; }
	public Action OnAssignClick { get; set; }
}
