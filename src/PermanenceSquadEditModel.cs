/*
 * Squad edit model that adds an "Alive" roster filter for events with permanence.
 */
using System.Collections.Generic;

public class PermanenceSquadEditModel : SquadEditModel
{
	public PermanenceSquadEditModel(IGamerDeck decks, int curIndex, Const.DeckType deckType, List<RaceMatchBonus> raceBoosts, long stageId = -1)
		: base(decks, curIndex, deckType, raceBoosts, stageId)
	{
	}

	protected override IEnumerable<TableViewModel.FilterMode> BaseFilterModes
	{
		get
		{
			// Keeps every base filter and its order, then adds the extra one.
			foreach (var filter in base.BaseFilterModes)
				yield return filter;

			if (CurrentEvent != null && CurrentEvent.HasPermanence)
			{
				// The lambda reads CurrentEvent when the filter runs, not when it is built. It
				// keeps only characters that the event does not mark as dead.
				yield return new CharacterFilterMode(Const.CharacterFilterType.Alive.ToString(), (character) => {
					return !CurrentEvent.IsCharacterDead(character.Id);
				});
			}
		}
	}
}
