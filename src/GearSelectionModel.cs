/*
 * Lists every owned gear piece for a grid. It can be tied to one commander, whose worn gear can
 * then be removed through the GearSelectionHandler it creates.
 */
using System.Collections.Generic;
using BridaFen.Supernova.Client;

public class GearSelectionModel : EquipmentSelectionModel<GearSelectionHandler>
{
	public GearSelectionModel(CharacterStats stats)
	{
		SelectedCharacter = stats;
		SelectionHandler = new GearSelectionHandler(this);
	}
	
	/// <summary>
	/// Chains with null, so no commander is selected and ShowRemove stays false.
	/// </summary>
	public GearSelectionModel() : this(null)
	{
	}

	public override string Title { get { return "Select Gear"; } }
	public override string ItemText
	{
		get
		{
			int currentCount = ModelManager.Instance.Get<Gamer>().Gear.Count;
			var maxCount = ThriftMasterData.KeyValue.GetValue("max_gear");
			return currentCount + "/" + maxCount;
		}
	}
	
	public override bool ShowRemove 
	{ // 装備解除ボタンを表示するかどうか
		get 
		{
			// True only when a real commander (Id above 0) wears at least one piece. This is the
			// same test the handler's Remove uses to collect the pieces.
			if (SelectedCharacter != null && SelectedCharacter.Id > 0)
			{
				Dictionary<string, Gamer.Equipment> gear = ModelManager.Instance.Get<Gamer>().Gear;
				foreach (Gamer.Equipment equip in gear.Values)
				{
					if (equip.EquippedBy == SelectedCharacter.Id)
					{
						return true;
					}
				}
			}
			
			return false;
		}
	}
	
	public override IEnumerable<EquipmentStats> Equipment
	{
		get
		{
			Dictionary<string, Gamer.Equipment> gears = ModelManager.Instance.Get<Gamer>().Gear;
			foreach (KeyValuePair<string, Gamer.Equipment> entry in gears)
			{
				// A new GearStats wraps each entry on every enumeration.
				yield return new GearStats(entry.Value);
			}
		}
	}
	
	public override GearSelectionHandler SelectionHandler { get; set; }
}
