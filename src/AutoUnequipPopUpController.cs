/*
 * Popup controller that clears the squad, reusing AutoSelectPopupModel. Commanders are removed
 * from the decks directly. Gear is removed through EquipmentManager.UnequipAllCommanders, whose
 * completion callback a coroutine running on StartupManager waits for.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BridaFen.MVP;

public class AutoUnequipPopUpController : PopupController<AutoSelectPopupModel>
{
	protected AutoSelectPopupModel model;
	
	protected override void OnModelChanged ()
	{
		model = sceneModel;
	}
	
	/// <summary>
	/// Removes all commanders.
	/// </summary>
	public void OnCommanderSelect()
	{
		// Decks are changed and refreshed only when they hold characters. CommanderAction still
		// runs when they are empty.
		if (!model.SquadModel.Decks.IsEmpty) {
			model.SquadModel.Decks.RemoveAllCharactersFromDecks ();
			model.SquadController.Refresh ();
		}
		
		if (model.CommanderAction != null)
			model.CommanderAction ();

		Close();
	}
	/// <summary>
	/// Removes all gear.
	/// </summary>
	public void OnGearSelect()
	{
		Singleton<StartupManager>.Instance.StartCoroutine(AutoGearSelectCoroutine());
		Close();
	}
	
	/// <summary>
	/// Removes all commanders and gear.
	/// </summary>		
	public void OnAllSelect()
	{
		Singleton<StartupManager>.Instance.StartCoroutine (AutoSelectAll ());
		Close();
	}
	
	IEnumerator AutoGearSelectCoroutine()
	{
		bool done = false;
		// The callback sets a captured flag, and the loop below yields one frame at a time until
		// it is set. Refresh and GearAction therefore run only after unequipping finishes.
		EquipmentManager.UnequipAllCommanders(model.SquadModel.DeckType, () =>
		                                      {
			done = true;
		});

		while (!done)
			yield return null;
		
		model.SquadController.Refresh();
		
		if(model.GearAction != null) model.GearAction();
	}
	
	/// <summary>
	/// Gear is unequipped first, and characters are removed only after that callback arrives.
	/// AllAction runs even when the decks were already empty.
	/// </summary>
	IEnumerator AutoSelectAll()
	{
		bool equipmentDone = false;
		EquipmentManager.UnequipAllCommanders(model.SquadModel.DeckType, () =>
		                                      {
			equipmentDone = true;
		});
		
		while (!equipmentDone)
			yield return null;
		
		if (!model.SquadModel.Decks.IsEmpty) {
			model.SquadModel.Decks.RemoveAllCharactersFromDecks ();
			model.SquadController.Refresh ();
		}

		if(model.AllAction != null) model.AllAction();
	}
}
