/*
 * Roster table view model for picking another character to swap equipment with. It works on
 * caller-supplied decks or a clone of the player's own, and hides the character the swap starts
 * from.
 */
using System.Collections.Generic;
using BridaFen.Common;
using ThriftMasterData;

public class EquipmentSwapSelectTableViewModel : RosterTableViewModel
{
    public IGamerCharacterStats CharacterStats;

    public EquipmentSwapSelectTableViewModel(IGamerDeck decks, IGamerCharacterStats characterStats, List<RaceMatchBonus> raceBoosts)
    {
        CharacterStats = characterStats;

        // A null deck argument falls back to a clone of the player's decks.
        _decks = decks ?? SuperNovaModelManager.Instance.Get<Gamer>().Decks.GetClone();
        RaceBoosts = raceBoosts;
    }

	public override RosterSelectionMode Mode
	{
		get { return RosterSelectionMode.EquipmentSwapSelect; } 
	}

	/// <summary>
	/// Leaves out the source character, matched by Id, so it cannot be swapped with itself.
	/// </summary>
	protected override bool AdditionalFilter(IGamerCharacterStats stats)
	{
		return stats.Id != CharacterStats.Id;
	}
}
