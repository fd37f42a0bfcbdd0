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

	public CharacterStats CharacterStats { get; private set; }
	public string SquadLabelText { get; private set; }
	public List<RaceMatchBonus> RaceBoosts { get; private set; }
	public string Title { get; set; }
	public string Message { get; set; }
	public Action OnAssignClick { get; set; }
}
