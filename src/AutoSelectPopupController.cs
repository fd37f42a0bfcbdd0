/*
 * Popup controller that fills the squad's decks with commanders, gear, or both, from one shared
 * AutoSelectPopupModel. Each button starts its work on the StartupManager singleton and then
 * closes this popup at once, so the work does not run on the popup. The commander and combined
 * paths share one coroutine. It shows a loading popup, runs the deck auto-set through WorkQueue,
 * saves the decks and hands the loading id to a callback, which must hide it. Gear goes through
 * GearAutoSelect after a save. Each path ends by calling the matching model action, if one is set.
 */
using System.Collections;
using UnityEngine;
using BridaFen.MVP;

public class AutoSelectPopupController : PopupController<AutoSelectPopupModel>
{
	protected AutoSelectPopupModel model;
	
	protected override void OnModelChanged ()
	{
		model = sceneModel;
	}

	/// <summary>
	/// Auto selects the commanders.
	/// </summary>
	public void OnCommanderSelect()
	{
		AutoSetDeck();
		Close();
	}
	/// <summary>
	/// Auto selects the gear.
	/// </summary>
	public void OnGearSelect()
	{
		Singleton<StartupManager>.Instance.StartCoroutine(AutoGearSelectCoroutine());
		Close();
	}

	/// <summary>
	/// Auto selects the commanders and gear.
	/// </summary>		
	public void OnAllSelect()
	{
		AutoSelectAll();
		Close();
	}

	void AutoSetDeck()
	{
		// Passes false for autoEquipGearSoul. The callback hides the loading popup that the
		// coroutine opened, then notifies the owner.
		Singleton<StartupManager>.Instance.StartCoroutine(AutoSetDeckOnBackgroundCoroutine(false, (loadingId) =>
		{
			LoadingPopupManager.Hide(loadingId);
			
			if(model.CommanderAction != null) model.CommanderAction();
		}));
	}
	
	/// <summary>
	/// The loading popup stays up on success and its id goes to cb. On failure it is hidden here,
	/// an OK popup is shown and cb is never called.
	/// </summary>
	IEnumerator AutoSetDeckOnBackgroundCoroutine(bool autoEquipGearSoul, System.Action<object> cb)
	{
		var popUpId = LoadingPopupManager.Show(0, LoadingViewModel.HintType.None);
		bool working = true;
		bool success = false;
		// The queued work reports back through the two captured flags. The loop below polls
		// working once per frame until the work clears it.
		WorkQueue.Do(() =>
		{
			success = model.SquadModel.Decks.AutoSetDeck(model.SquadModel.RaceBoosts, model.SquadController.SquadRestrictionsChecker);
			working = false;
		});
		
		while(working)
			yield return null;

		if (!success)
		{
			LoadingPopupManager.Hide(popUpId);

			var title = BBLocalization.Get("popup_invalid_deck_for_auto_equipment_title");
			var msg = BBLocalization.Get("popup_invalid_deck_no_commanders_available", "No Commanders are available for Auto Select");

			var popup = StandardPopupDataModel.Ok(title, msg);
			Singleton<MVPStack>.Instance.Push(new Popup(popup, popup.scene));
		
			yield break;
		}
		// Waits for the save before calling cb, so callers run only after the decks, including any
		// gear soul choice, are saved and SquadController.Refresh has been handed in.
		yield return Singleton<StartupManager>.Instance.StartCoroutine(model.SquadModel.SaveDecks(model.SquadModel.DeckType, autoEquipGearSoul, model.SquadController.Refresh));
		
		cb(popUpId);
	}
	
	IEnumerator AutoGearSelectCoroutine()
	{
		if (!model.SquadModel.Decks.HasMinimumAmountOfCharacters)
		{
			// The message key is built from the deck type in lower case. For example,
			// Const.DeckType.Pvp gives "popup_invalid_pvp_deck_for_auto_equipment_message".
			string invalidDeckToAutoEquipGearMessage = string.Format("popup_invalid_{0}_deck_for_auto_equipment_message", model.SquadModel.DeckType.ToString().ToLower());

			var popupModel = StandardPopupDataModel.Ok(BBLocalization.Get("popup_invalid_deck_for_auto_equipment_title"), 
			                                           BBLocalization.Get(invalidDeckToAutoEquipGearMessage));
			Singleton<MVPStack>.Instance.Push(new Popup(popupModel, popupModel.scene), StackBehaviour.RunImmediate);
			yield break;
		}

		// When this check shows its own popup, the coroutine stops before any save.
		if (EquipmentManager.ValidateIfInStageAndShowPopUp())
			yield break;
		
		// Decks are saved without gear soul before gear auto-select runs. No loading popup is
		// shown on this path.
		yield return Singleton<StartupManager>.Instance.StartCoroutine(model.SquadModel.SaveDecks(model.SquadModel.DeckType, false));
		model.SquadModel.GearAutoSelect(model.SquadModel.DeckType, () => 
		{
			model.SquadController.Refresh();
			if(model.GearAction != null) model.GearAction();
		});
	}	
	
	void AutoSelectAll()
	{
		// The stage check runs before any loading popup is shown, so an early return leaves
		// nothing to hide.
		if (EquipmentManager.ValidateIfInStageAndShowPopUp())
			return;

		// Passes true so the save also covers gear soul. The loading popup stays visible until
		// gear auto-select finishes, and is hidden only after the refresh.
		Singleton<StartupManager>.Instance.StartCoroutine(AutoSetDeckOnBackgroundCoroutine(true, (loadingId) => {
			model.SquadModel.GearAutoSelect(model.SquadModel.DeckType, () =>
			{
				model.SquadController.Refresh();
				LoadingPopupManager.Hide(loadingId);
				
				if(model.AllAction != null) model.AllAction();
			});
		}));
	}	
}
