/*
 * Switches between the gear and soul panels of the equipment view. Init stores the two click
 * callbacks, applies the lock, then shows the panel matching the type. Subclasses extend ShowTab
 * and LockTabs, and OnGearTab and OnSoulab forward clicks to the stored callbacks.
 */
using UnityEngine;
using System;
public class EquipmentTabController : MonoBehaviour {

	[SerializeField] GameObject _gearTab;
	[SerializeField] GameObject _soulTab;

	[SerializeField] BBButton _gearButton;
	[SerializeField] BBButton _soulButton;

	Action _onGearTab;
	Action _onSoulTab;

	public void Init(Const.EquipmentViewProductType type, bool lockTabs, Action onGearTab, Action onSoulTab){
		_onGearTab = onGearTab;
		_onSoulTab = onSoulTab;
		LockTabs (lockTabs);

		ShowTab (type);
	}

	protected virtual void ShowTab(Const.EquipmentViewProductType type){
		// Any type other than Soul or Gear hides both panels.
		_soulTab.SetActive(type == Const.EquipmentViewProductType.Soul);
		_gearTab.SetActive(type == Const.EquipmentViewProductType.Gear);
	}

	public virtual void LockTabs(bool lockTabs){
		_gearButton.interactable = !lockTabs; 
		_soulButton.interactable = !lockTabs;
	}

	public void OnGearTab(){
		if (_onGearTab != null) {
			_onGearTab ();
		}
	}

	public void OnSoulab(){
		if (_onSoulTab != null) {
			_onSoulTab ();
		}
	}
}
