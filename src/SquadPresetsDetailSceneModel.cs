using System.Collections.Generic;

/// <summary>
/// The favourite slot whose squads the presets detail scene shows.
/// </summary>
public class SquadPresetsDetailSceneModel
{
	public int SquadIndex;
	public Const.DeckType DeckType;
	public List<RaceMatchBonus> RaceBoosts;
	public EventStatus.Event CurrentEvent;
}
