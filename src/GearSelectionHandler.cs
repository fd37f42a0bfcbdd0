/*
 * Handles clicks and removal on the gear list for the commander held by its GearSelectionModel.
 */
using BridaFen.Supernova.Client;
using System.Collections.Generic;
using BridaFen.SceneTransitionManager;

public class GearSelectionHandler : EquipmentSelectionHandler
{
	protected GearSelectionModel model;
	
	public GearSelectionHandler(GearSelectionModel model)
	{
		this.model = model;
	}
	
	/// <summary>
	/// Unequips every piece worn by the selected commander, and pops the scene once when all unequips
	/// complete.
	/// </summary>
	public override void Remove()
	{
		Dictionary<string, Gamer.Equipment> gear = ModelManager.Instance.Get<Gamer>().Gear;
		List<EquipmentStats> toRemove = new List<EquipmentStats>();
		foreach (Gamer.Equipment equip in gear.Values)
		{
			// Gear is matched on EquippedBy. If nothing matches, UnequipAndPopOnce gets an empty
			// list, starts no unequip and so never pops the scene.
			if (equip.EquippedBy == this.model.SelectedCharacter.Id)
			{
				toRemove.Add(new GearStats(equip));
			}
		}
		UnequipAndPopOnce(toRemove);
	}
	
	public override void OnClick(EquipmentStats stats)
	{
		// With no commander chosen, the selection is sent with id 0.
		int charId = this.model.SelectedCharacter == null ? 0 : this.model.SelectedCharacter.Id;
		EquipmentManager.SelectEquipment(charId, stats, this.model.SceneController);
	}
}
