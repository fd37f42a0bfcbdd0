/*
 * Equips the model's gear on the clicked commander and leaves the selection scene once the equip
 * call reports completion; Remove does nothing.
 */
using BridaFen.SceneTransitionManager;

public class EquipGearSelectionHandler : CharacterSelectionHandler
{
	private EquipGearSelectionModel model;

	public EquipGearSelectionHandler(EquipGearSelectionModel model)
	{
		this.model = model;
	}

	public override void Remove()
	{
		// not applicable
	}
	
	public override void OnClick(CharacterStats stats)
	{
		EquipmentManager.Equip(model.GearStats, stats.Id, () => SceneTransitionManager.PopScene());
	}
}
