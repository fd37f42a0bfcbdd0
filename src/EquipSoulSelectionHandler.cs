/*
 * Equips the model's soul on the clicked commander and leaves the selection scene once the equip
 * call reports completion; Remove does nothing.
 */
using BridaFen.SceneTransitionManager;

public class EquipSoulSelectionHandler : CharacterSelectionHandler
{
	private EquipSoulSelectionModel model;

	public EquipSoulSelectionHandler(EquipSoulSelectionModel model)
	{
		this.model = model;
	}

	public override void Remove()
	{
		// not applicable
	}
	
	public override void OnClick(CharacterStats stats)
	{
		EquipmentManager.Equip(model.SoulStats, stats.Id, () => SceneTransitionManager.PopScene());
	}
}
