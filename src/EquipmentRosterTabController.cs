/*
 * Adds a third, material tab to the gear and soul tab controller. It stores one more callback,
 * drives the material panel and button alongside the inherited ones, and passes the material
 * button's click to that callback.
 */
using UnityEngine;
using System;

public class EquipmentRosterTabController : EquipmentTabController {
	
	[SerializeField] GameObject _materialTab;
	[SerializeField] BBButton _materialButton;
	
	Action _onMaterialTab;

	public void Init(Const.EquipmentViewProductType type, bool lockTabs, Action onGearTab, Action onSoulTab, Action onMaterialTab){
		_onMaterialTab = onMaterialTab;
		Init (type, lockTabs, onGearTab, onSoulTab);
	}
	
	protected override void ShowTab(Const.EquipmentViewProductType type){
		// The material panel is shown only for Material; the base call then hides both the gear
		// and soul panels for that type.
		_materialTab.SetActive(type == Const.EquipmentViewProductType.Material);
		base.ShowTab (type);
	}
	
	public override void LockTabs(bool lockTabs){
		_materialButton.interactable = !lockTabs; 
		base.LockTabs (lockTabs);
	}
	
	public void OnMaterialTab(){
		if (_onMaterialTab != null) {
			_onMaterialTab ();
		}
	}
}
