/*
 * Roster table view model for choosing which character receives a given piece of equipment,
 * working on a copy of the player's decks. It keeps the equipment and race match bonuses supplied
 * by the caller for the shared roster table logic.
 */
using System.Collections.Generic;
using BridaFen.Common;
using ThriftMasterData;

public class EquipmentAssignTableViewModel : RosterTableViewModel
{
    public override RosterSelectionMode Mode
    {
        get { return RosterSelectionMode.EquipmentAssign; } 
    }

    public EquipmentStats SelectedEquipment;

    public EquipmentAssignTableViewModel(EquipmentStats stats, List<RaceMatchBonus> raceBoosts)
    {
        SelectedEquipment = stats;
        // Works on a clone of the player's decks, so edits made while choosing do not touch the
        // live deck model.
        _decks = SuperNovaModelManager.Instance.Get<Gamer>().Decks.GetClone();
        RaceBoosts = raceBoosts;
    }
}
