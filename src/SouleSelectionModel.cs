/*
 * Soul equipment selection. SoulSelectionModel lists every soul the gamer owns, shows the count
 * against the "max_souls" key value, and offers a remove button only when the selected character
 * wears at least one soul. SoulSelectionHandler passes a clicked soul to EquipmentManager along
 * with the selected character, and removes by unequipping that character's souls. The model builds
 * its handler with itself in the constructor, so each holds the other.
 */
using UnityEngine;
using System.Collections.Generic;

using BridaFen.Supernova.Client;
using BridaFen.SceneTransitionManager;

using ThriftMasterData;
using SoulStatus = ThriftMasterData.Enchant.StatusEnum;

public class SoulSelectionHandler : EquipmentSelectionHandler {
	protected SoulSelectionModel model;
	
	public SoulSelectionHandler(SoulSelectionModel model){
		this.model = model;
	}
	
	/// <summary>
	/// Unequips every soul worn by the selected character, and pops the scene once when all
	/// unequips complete.
	/// </summary>
	public override void Remove(){
		// unselect only the item that this character is wearing
		Dictionary<string, Gamer.Equipment> souls = ModelManager.Instance.Get<Gamer>().Souls;
		List<EquipmentStats> toRemove = new List<EquipmentStats>();
		// Compares EquippedBy with the selected character's id, so SelectedCharacter must be set
		// here.
		foreach(Gamer.Equipment soul in souls.Values)
		{
			if(soul.EquippedBy == model.SelectedCharacter.Id)
			{
				toRemove.Add(new SoulStats(soul));
			}
		}
		UnequipAndPopOnce(toRemove);
	}

	public override void OnClick(EquipmentStats stats) {
		// The id 0 is passed when no character is selected.
		int character_id = (model.SelectedCharacter == null) ? 0 : model.SelectedCharacter.Id;
		EquipmentManager.SelectEquipment(character_id, stats, model.SceneController);
	}
}


public class SoulSelectionModel : EquipmentSelectionModel<SoulSelectionHandler> {
	public SoulSelectionModel(CharacterStats stats){
		SelectedCharacter = stats;
		SelectionHandler = new SoulSelectionHandler(this);
	}

	/// <summary>
	/// Builds a model with no selected character, which makes ShowRemove false.
	/// </summary>
	public SoulSelectionModel() : this(null){
	}

	override public string Title{
		get{
			return "Select Soul";
		}
	}
	
	override public string ItemText {
	    get {
			int num_souls = ModelManager.Instance.Get<Gamer>().Souls.Count;
			string max_souls = ThriftMasterData.KeyValue.GetValue("max_souls");
	        // For example, 12 owned souls and a stored value "50" give "12/50".
	        return num_souls.ToString() + "/" + max_souls;
	    }
	}
	
	override public bool ShowRemove {
	    get {
			// Returns true at the first soul worn by the selected character; a missing character
			// or an id of 0 or less gives false.
			if (SelectedCharacter != null && SelectedCharacter.Id > 0)
			{
				// show the button only if the item is being worn by the character
				Dictionary<string, Gamer.Equipment> souls = ModelManager.Instance.Get<Gamer>().Souls;
				foreach(Gamer.Equipment soul in souls.Values)
				{
					if(soul.EquippedBy == SelectedCharacter.Id)
					{
						return true;
					}
				}
			}
			return false;
	    }
	}
	
	override public IEnumerable<EquipmentStats> Equipment {
		get {
			Dictionary<string, Gamer.Equipment> souls = ModelManager.Instance.Get<Gamer>().Souls;
			// Lazy: each enumeration reads the current souls and wraps each one in a new
			// SoulStats.
			foreach(KeyValuePair<string, Gamer.Equipment> entry in souls) {
				yield return new SoulStats(entry.Value);
			}
		}
	}
	
	override public SoulSelectionHandler SelectionHandler { get; set; }
}
