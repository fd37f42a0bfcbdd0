/*
 * Commander picker for equipping one gear piece. The handler it creates reads GearStats back from
 * this model, the header counts owned gear against the gear limit, and squad members are disabled
 * during a stage.
 */
using BridaFen.Supernova.Client;
using BridaFen.SceneTransitionManager;

public class EquipGearSelectionModel : CharacterSelectionModel<EquipGearSelectionHandler>
{
	public EquipGearSelectionModel(GearStats stats)
	{
		this.GearStats = stats;
		this.SelectionHandler = new EquipGearSelectionHandler(this);
	}

	public override string ItemText
	{
		get
		{
			var x = ModelManager.Instance.Get<Gamer>().Gear.Count;
			var y = ThriftMasterData.KeyValue.GetValue("max_gear");
			return x + "/" + y;
		}
	}
	
	public override bool ShowSquadLabel { 
		get {
			return true;
		}
	}
	
	public override bool DisableInBattle {
		get {
			return true;
		}
	}

	public override EquipGearSelectionHandler SelectionHandler { get; set; }

	public GearStats GearStats { get; set; }
}
