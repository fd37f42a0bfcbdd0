/*
 * Adds a material listing to the equipment table model. When the product type is Material,
 * listing, counting and sorting work from the player's owned items and the item master data. Every
 * other type falls through to the base gear and soul logic.
 */
using System;
using System.Collections.Generic;
using BridaFen.MVP;
using BridaFen.Common;
using ThriftMasterData;

public class EquipmentRosterTableViewModel : EquipmentTableViewModel
{
	public EquipmentRosterTableViewModel(IGamerCharacterStats selected, int equipmentIndex, Const.EquipmentViewProductType equipmentProductType, bool showRemove) 
		: base(selected, equipmentIndex, equipmentProductType, showRemove) {
	}
	/// <summary>
	/// This shorthand passes slot index -1 and turns the remove row off.
	/// </summary>
	public EquipmentRosterTableViewModel(IGamerCharacterStats selected, Const.EquipmentViewProductType updateInProductType)
		: this(selected, -1, updateInProductType, false) {
	}
	public override List<EquipmentStats> GetFilteredList(string filterMode) {
		if (EquipmentProductType ==  Const.EquipmentViewProductType.Material) {
			List<EquipmentStats> filteredList = new List<EquipmentStats>();
			// Walks the player's owned items and keeps only those with positive quantity, a master
			// record and item type 2. filterMode plays no part here.
			foreach (var item in SuperNovaModelManager.Instance.Get<Gamer>().Items.Values) {
				if (item.Quantity <= 0)
					continue;
				Item itemMasterValue = SuperNovaModelManager.Instance.Get<MasterData>().Item.TryGetValue(item.ItemId, null);
				if (itemMasterValue == null)
					continue;
				if (itemMasterValue.ItemType != 2)
					continue;
				filteredList.Add(new MaterialStats(itemMasterValue.Id));
			}

			return filteredList;
		}
		else {
			return base.GetFilteredList(filterMode);
		}
	}

	public override string ItemCountText {
		get {
			if (EquipmentProductType ==  Const.EquipmentViewProductType.Material) {
				var count = 0;
				var gamer = SuperNovaModelManager.Instance.Get<Gamer>();
				var master = SuperNovaModelManager.Instance.Get<MasterData>();
				// Counts from the master side: each type-2 master item adds one when the player's
				// items hold its id as a string key with quantity above zero.
				foreach (var item in master.Item.Values) {
					if (item.ItemType != 2)
						continue;
					if (!gamer.Items.ContainsKey(item.Id.ToString()))
						continue;
					if (gamer.Items[item.Id.ToString()].Quantity <= 0)
						continue;
					count++;
				}

				return string.Format("{0}", count);
			}

			return base.ItemCountText;
		}
	}

	public override void SortList(ref List<EquipmentStats> list, string sortMode) {
		if ( EquipmentProductType ==  Const.EquipmentViewProductType.Material) {
			// Material rows sort by name with string.Compare and ignore sortMode; a null name
			// sorts before any other.
			list.Sort((a, b) => string.Compare(a.Name, b.Name));
		}
		else {
			base.SortList(ref list, sortMode);
		}
	}
}
