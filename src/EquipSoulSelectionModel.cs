/*
 * Commander picker for equipping one soul. The handler it creates reads SoulStats back from this
 * model, the header counts owned souls against the soul limit, and squad members are disabled
 * during a stage.
 */
using BridaFen.Supernova.Client;
using BridaFen.SceneTransitionManager;

public class EquipSoulSelectionModel : CharacterSelectionModel<EquipSoulSelectionHandler>
{
	public EquipSoulSelectionModel(SoulStats soul)
	{
		this.SoulStats = soul;
		this.SelectionHandler = new EquipSoulSelectionHandler(this);
	}

	public override string ItemText
	{
		get
		{
			var x = ModelManager.Instance.Get<Gamer>().Souls.Count;
			var y = ThriftMasterData.KeyValue.GetValue("max_souls");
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

	public override EquipSoulSelectionHandler SelectionHandler { get; set; }

	public SoulStats SoulStats { get; private set; }
}
