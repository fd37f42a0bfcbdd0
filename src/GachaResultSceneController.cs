/*
 * Shows the outcome of a gacha pull. Main and gacha extra results are merged into one entry per
 * character plus a list of item results, and a prefab cell is built for each under the layout.
 * From InitScene until the cut-in in ShowResult finishes, raycasts are off and the overlay is
 * shown. During parsing it counts items sent to the inbox, and these counts choose at most one
 * overflow popup. Next returns to the gacha list, possibly through a rating popup or a first-time
 * notification first.
 */
using BridaFen.MVP;
using BridaFen.Common;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;

public class GachaResultSceneController : SceneController<GachaResultModel>
{
	public VerticalLayoutGroup layout;
	public GameObject commanderPrefab;
	public GameObject itemPrefab;
	public GameObject nextButton;
	public GameObject overlay;

	/// <summary>
	/// The dictionary is keyed by character id, so pulling the same character more than once yields
	/// a single commander cell.
	/// </summary>
	private Dictionary<int, GachaCommanderResult> commanderResults = new Dictionary<int, GachaCommanderResult> ();
	private List<ExtraResult> itemResults = new List<ExtraResult> ();

	/// <summary>
	/// These counters are filled by ParseResults and read once by ShowInboxResult after the cut-in.
	/// </summary>
	private int inboxCommanderCount;
	private int inboxGearCount;
	private int inboxSoulsCount;

	#region implemented abstract members of SceneController

	protected override void SceneController_OnModelChanged ()
	{
		if (model == null) {
			return;
		}
		InitScene (model);
	}

	#endregion

	protected void InitScene (GachaResultModel model)
	{
		BBUtils.SetRaycastEnabled (gameObject, false);
		overlay.SetActive (true);
		ExtraResult[] mainExtraResults = model.GachaResponse.GetMainExtraResults ();
		ExtraResult[] gachaExtraResults = model.GachaResponse.GetGachaExtraResults ();

		// Main results are parsed before gacha results, which matters for the merge rule in
		// ParseResults.
		ParseResults (mainExtraResults);
		ParseResults (gachaExtraResults);

		foreach (KeyValuePair<int,GachaCommanderResult> commanderResult in commanderResults) {
			GameObject newCommander = Instantiate (commanderPrefab);
			// Passing false keeps the prefab's local layout values, and the scale is then reset to
			// one.
			newCommander.transform.SetParent (layout.transform, false);
			newCommander.transform.localScale = Vector3.one;
			AddCommander (newCommander, commanderResult.Key, commanderResult.Value);
		}

		foreach (ExtraResult extraResult in itemResults) {
			GameObject newItem = Instantiate (itemPrefab);
			newItem.transform.SetParent (layout.transform, false);
			newItem.transform.localScale = Vector3.one;
			AddItem (newItem, extraResult);
		}

		// Only the main results are passed to the cut-in.
		StartCoroutine (ShowResult (mainExtraResults));
	}

	public void OnNextClick ()
	{
		Gacha.GachaOffer primaryOffer = model.Gacha.GetPrimaryOffer ();
		Gacha.CurrencyCost cost = null;
		if (primaryOffer != null) {
			cost = primaryOffer.CurrentCost;
		}

		// A premium-cost primary offer with a pending rating prompt shows the rating popup first,
		// and that popup then navigates to the list.
		if (cost != null && cost.PaymentType == Const.PaymentType.Premium
			&& RateAppPopupTracker.WillShowRatingPopup) {

			RateAppPopupTracker.ShowPopup (GotoGachaListScene);
		} else {
			if (model.Gacha.Id == 1) {
				NotificationPopupTracker.ShowGachaNotificationPopupFirstTime (GotoGachaListScene);
			} else {
				GotoGachaListScene ();
			}
		}
		// Hidden right away so it cannot be pressed again while navigation is in progress.
		nextButton.SetActive (false);
	}

	void GotoGachaListScene ()
	{
		// The delegate given to the router pushes a new GachaListScene that replaces the whole
		// stack.
		StartCoroutine (SceneRouter.ToGachaListScene (model.Gacha.Id, BridaFen.MVP.StackBehaviour.None, true, delegate {
				MVPStack.Instance.Push (new Scene (SceneName.GachaListScene), BridaFen.MVP.StackBehaviour.ReplaceAll);
			}));
	}

	IEnumerator ShowResult (ExtraResult[] extraResults)
	{
		yield return StartCoroutine (EventCutinManager.ShowGachaCutin (extraResults));
		// The inbox popup, the Next button and input are only restored after the cut-in coroutine
		// has completed.
		ShowInboxResult ();
		nextButton.SetActive (true);
		BBUtils.SetRaycastEnabled (gameObject, true);
		overlay.SetActive (false);
	}

	void ShowInboxResult ()
	{
		// Priority is commanders, then souls, then gear, so only one popup appears even when
		// several categories went to the inbox.
		if (inboxCommanderCount > 0) {
			ShowInboxPopup (BBLocalization.Get ("gacha_too_many_commanders"));
		} else if (inboxSoulsCount > 0) {
			ShowInboxPopup (BBLocalization.Get ("gacha_too_many_souls"));
		} else if (inboxGearCount > 0) {
			ShowInboxPopup (BBLocalization.Get ("gacha_too_many_gears"));
		}
	}

	private void ShowInboxPopup (string message)
	{
		string title = BBLocalization.Get ("ui_too_many_title");
		StandardPopupDataModel data = StandardPopupDataModel.Ok (title, message);
		MVPStack.Instance.Push (new Popup (data, data.scene));
	}

	void AddCommander (GameObject newCommander, int id, GachaCommanderResult commanderResult)
	{
		GachaResultCommanderInitializer initializer = newCommander.GetComponent<GachaResultCommanderInitializer> ();
		CharacterStats stats = null;

		// Stats come from the roster first, then from storage, and otherwise are built from the id
		// with 1 and 0. Both lookups use the id as a string key.
		var gamerCommanders = SuperNovaModelManager.Instance.Get<Gamer> ().Characters;
		var gamerStorageCommanders = SuperNovaModelManager.Instance.Get<GamerCharacterStorage> ().Characters;
		if (gamerCommanders.ContainsKey (id.ToString ())) {
			stats = new CharacterStats (gamerCommanders [id.ToString ()]);
		} else if (gamerStorageCommanders.ContainsKey (id.ToString ())) {
			stats = new CharacterStats (gamerStorageCommanders [id.ToString ()]);
		} else {
			stats = new CharacterStats (id, 1, 0);
		}


		string tagText = string.Empty;
		if (Const.GetCharacterTypeMethods.IsStringNewGetCharacterType (commanderResult.type)) {
			tagText = BBLocalization.Get ("ui_new");
		} else if (Const.GetCharacterTypeMethods.IsStringAscensionGetCharacterType (commanderResult.type)) {
			// For an ascension result, ascension above the character's MaxAsc or an absolved
			// character gives the ascension tag; anything else gives the max-level tag.
			if (stats.Ascension > stats.Character.MaxAsc || stats.IsAbsolved) {
				tagText = BBLocalization.Get ("ui_asc_up");
			} else {
				tagText = BBLocalization.Get ("ui_max_lvl_up");
			}
		} else if (Const.GetCharacterTypeMethods.IsStringAscensionStorageGetCharacterType (commanderResult.type)) {
			tagText = BBLocalization.Get ("ui_in_storage");
		}
		initializer.SetupCell (stats, tagText, commanderResult.isFeatured, commanderResult.featuredText);
	}

	void AddItem (GameObject newItem, ExtraResult result)
	{
		GachaResultItemInitializer initializer = newItem.GetComponent<GachaResultItemInitializer> ();
		initializer.Setup (result);
	}

	void ParseResults (ExtraResult[] results)
	{
		foreach (ExtraResult result in results) {
			if (result.Type == Const.ProductType.Character) {
				ExtraResult.CharacterContents characterResult = result.GetContents<ExtraResult.CharacterContents> ();
				int charId = characterResult.CharId;
				// An existing entry is overwritten by a later result unless its type is the "new"
				// type. For example, character 12 pulled first as new and then as an ascension
				// keeps its new tag.
				if (commanderResults.ContainsKey (charId)) {
					string resultString = commanderResults [charId].type;
					if (!Const.GetCharacterTypeMethods.IsStringNewGetCharacterType (resultString)) {
						commanderResults [charId] = new GachaCommanderResult (characterResult.Type, result.isFeatured, result.featuredText);
					}
				} else {
					commanderResults.Add (charId, new GachaCommanderResult (characterResult.Type, result.isFeatured, result.featuredText));
				}
				// Counted for each character result, including duplicates of a character that
				// already has an entry.
				if (Const.GetCharacterTypeMethods.IsStringInboxGetCharacterType (characterResult.Type)) {
					inboxCommanderCount++;
				}
			} else {
				itemResults.Add (result);
				if (result.Type == Const.ProductType.Soul) {
					ExtraResult.SoulContents materialResult = result.GetContents<ExtraResult.SoulContents> ();
					// The type string is compared case-insensitively against the name of the Inbox
					// enum value.
					if (materialResult.Type.ToUpper () == Const.GetEquipmentType.Inbox.ToString ().ToUpper ()) {
						inboxSoulsCount++;
					}
				} else if (result.Type == Const.ProductType.Gear) {
					ExtraResult.GearContents bladeResult = result.GetContents<ExtraResult.GearContents> ();
					if (bladeResult.Type.ToUpper () == Const.GetEquipmentType.Inbox.ToString ().ToUpper ()) {
						inboxGearCount++;
					}
				}
			}
		}
	}
		
	#region Nested type

	/// <summary>
	/// Holds the result type string and featured flag and text for one character cell, which
	/// AddCommander uses to pick the tag.
	/// </summary>
	internal class GachaCommanderResult
	{
		public string type;
		public bool isFeatured;
		public string featuredText;

		public GachaCommanderResult (string type, bool isFeatuerd, string featuredText)
		{
			this.type = type;
			this.isFeatured = isFeatuerd;
			this.featuredText = featuredText;
		}
	}

	#endregion
}
