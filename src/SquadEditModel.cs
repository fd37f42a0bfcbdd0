/*
 * Roster model for editing one squad, keeping the decks, the selected deck index, the deck type,
 * the race boosts and an optional stage id.
 */
using System.Collections.Generic;

/// <summary>
/// Squad edit model.
/// </summary>
public class SquadEditModel : RosterTableViewModel 
{
	/// <summary>
	/// stageId defaults to -1. SquadEditSceneController builds a restrictions checker only when
	/// StageId is above 0.
	/// </summary>
	public SquadEditModel(IGamerDeck decks, int curIndex, Const.DeckType deckType, List<RaceMatchBonus> raceBoosts, long stageId = -1)
	{
		_decks = decks;
		CurrentDeckIndex = curIndex;
		DeckType = deckType;
		RaceBoosts = raceBoosts;
		StageId = stageId;
	}

	/// <summary>
	/// Zero-based. Displays add 1, so index 0 is shown as squad 1.
	/// </summary>
	public int CurrentDeckIndex
	{
		get ; private set;
	}
}
